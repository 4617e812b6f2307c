/*
 * Positions a ball, aiming its x-axis along a direction, or restores a fixed default pose.
 */
using UnityEngine;

public class EditorBall : MonoBehaviour
{
    public void Initialize(Vector3 pos, Vector3 direction)
    {
        transform.localPosition = pos;
        transform.right = direction;
    }

    /// <summary>
    /// Unity also calls Reset in the editor when the component is added.
    /// </summary>
    public void Reset()
    {
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        transform.localPosition = new Vector3(5, 5, 0);
    }
}
