using UnityEngine;





/// <summary>
/// A simple script that does something when the text component is clicked. Requires a BoxCollider for mouse down.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class STMSampleLink : MonoBehaviour
{
    public string linkName = "Sample Website";

    public STMSampleLink(string linkName)
    {

        this.linkName = linkName;


    }

	/// <summary>
	/// Unity sends this only for clicks on a collider, hence the required BoxCollider.
	/// </summary>
	public void OnMouseDown()
    {
        Debug.Log("I was clicked!! Going to: " + linkName);
    }
}
