/*
 * Holds a result label, but its Start and SetData bodies are empty.
 */
using UnityEngine;

public class BJLegionApplicationResultItem : MonoBehaviour
{
    public UILabel ResultLabel;

	void Start ()
    {
    }

    public void SetData()
    {
    }
}
