/*
 * While the pointer is over this object, its Image drops its material and draws with the default;
 * on exit, the HS material is assigned back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Controller_Grey : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
    public Material HS;
    void Start()
    {
    }

    void Update()
    {
    }


    public void OnPointerEnter(PointerEventData eventDate)
    {
        transform.GetComponent<Image>().material = null;

    }

    public void OnPointerExit(PointerEventData eventDate)
    {
        transform.GetComponent<Image>().material = HS;

    }


}
