/*
 * Replaces the Image's quad with a 100-segment triangle fan, so the sprite is drawn as a disc. A
 * centre vertex at the pivot comes first, then a ring of rim vertices, then the fan triangles. UVs
 * map each vertex's offset into the sprite's outer UV rectangle.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Sprites;
public class CircleImage : Image
{
    int segementCount = 0;
    int circleVertexCount = 0;
    protected override void OnPopulateMesh(VertexHelper vertexHelper)
    {
        segementCount = 100;
        // The centre plus 101 rim points; the last rim point, at 2π, repeats the first so the fan
        // closes.
        circleVertexCount = segementCount + 2;
        vertexHelper.Clear();
        float width = this.rectTransform.rect.width;
        float height = this.rectTransform.rect.height;
        Vector4 outerUV = overrideSprite != null ? DataUtility.GetOuterUV(overrideSprite) : Vector4.zero;
        float midU = (outerUV.x + outerUV.z) / 2;
        float midV = (outerUV.y + outerUV.w) / 2;
        // Example: an outer UV of 0..1 and a width of 200 give spaceU 0.005, so a rim x of 100
        // maps to u = 1.
        float spaceU = (outerUV.z - outerUV.x) / width;
        float spaceV = (outerUV.w - outerUV.y) / height;

        float pi2 = Mathf.PI * 2;
        float segementRadian = pi2 / segementCount;
        // A pivot x of 0.5 and a width of 200 give a radius of 100.
        float circleRadius = this.rectTransform.pivot.x * width;

        UIVertex centralVertex = new UIVertex();
        centralVertex.position = Vector2.zero;
        centralVertex.color = this.color;
        centralVertex.uv0 = new Vector2(midU, midV);
        vertexHelper.AddVert(centralVertex);

        float segementAngel = 0;
        for (int i = 0; i < circleVertexCount - 1; i++)
        {
            UIVertex temp = new UIVertex();
            float x = Mathf.Cos(segementAngel) * circleRadius;
            float y = Mathf.Sin(segementAngel) * circleRadius;
            temp.position = new Vector2(centralVertex.position.x + x, centralVertex.position.y + y);
            temp.color = this.color;
            temp.uv0 = new Vector2(x * spaceU + midU, y * spaceV + midV);

            vertexHelper.AddVert(temp);

            // 把角度增加
            segementAngel = segementAngel + segementRadian;
        }
        for (int i = 1; i < circleVertexCount - 1; i++)
        {
            vertexHelper.AddTriangle(i, 0, i + 1);
        }
    }
}
