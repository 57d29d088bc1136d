/*
 * Shows the child named BK while the pointer is over this object and hides it on exit; both
 * handlers throw if BK is missing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MyMouse : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
{
 
    public void OnPointerEnter(PointerEventData eventDate)
    {
        transform.transform.Find("BK").gameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventDate)
    {
        transform.transform.Find("BK").gameObject.SetActive(false);
    }

    void Awake()
    {
    }
    void Start()
    {
    }
    void Update()
    {
    }

}
