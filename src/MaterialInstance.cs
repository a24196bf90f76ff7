using UnityEngine;
using UnityEngine.UI;

public class MaterialInstance : MonoBehaviour 
{	
	void Start () 
	{
		GetComponent<Graphic>().material = new Material(Shader.Find("CustomUI/Default"));
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
