// Stand-in for the SpriteSlicer2D plug-in: ExplodeSprite breaks a sprite object into loose dynamic pieces. It cannot
// cut images, so every piece carries the source's whole sprite, colour and sorting.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What one ExplodeSprite call made: the source and its pieces.
/// </summary>
public class SpriteSlicer2DSliceInfo
{
    public GameObject SlicedObject;
    public List<GameObject> ChildObjects = new List<GameObject>();
}

public static class SpriteSlicer2D
{
    /// <summary>
    /// Makes that many pieces under the source's parent, each flying off at a random velocity within plus or minus
    /// force per axis. The list is emptied first and then holds this call's result.
    /// </summary>
    public static void ExplodeSprite(GameObject source, int pieces, float force, bool destroySource, ref List<SpriteSlicer2DSliceInfo> slicedInfo)
    {
        slicedInfo.Clear();

        SpriteRenderer sourceRenderer = source.GetComponent<SpriteRenderer>();
        SpriteSlicer2DSliceInfo info = new SpriteSlicer2DSliceInfo { SlicedObject = source };
        for (int i = 0; i < pieces; i++)
        {
            GameObject piece = new GameObject(source.name + " Slice " + i);
            piece.layer = source.layer;
            piece.transform.parent = source.transform.parent;
            piece.transform.position = source.transform.position;
            piece.transform.rotation = source.transform.rotation;
            piece.transform.localScale = source.transform.localScale;

            SpriteRenderer pieceRenderer = piece.AddComponent<SpriteRenderer>();
            pieceRenderer.sprite = sourceRenderer.sprite;
            pieceRenderer.color = sourceRenderer.color;
            pieceRenderer.sortingLayerName = sourceRenderer.sortingLayerName;
            pieceRenderer.sortingOrder = sourceRenderer.sortingOrder;

            Rigidbody2D body = piece.AddComponent<Rigidbody2D>();
            body.bodyType = RigidbodyType2D.Dynamic;
            body.velocity = new Vector2(Random.Range(-force, force), Random.Range(-force, force));
            info.ChildObjects.Add(piece);
        }
        slicedInfo.Add(info);

        if (destroySource) Object.Destroy(source);
    }
}
