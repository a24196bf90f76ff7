/*
 * Tracks the z component of the main camera's right vector and keeps the highest and lowest values
 * seen since Start. After it has passed 0.5 one way and -0.5 the other, every later frame sets the
 * TextMesh hint and swaps this renderer's texture to the guide03 resource.
 */
using UnityEngine;
using Client.Util;

public class Guide2 : MonoBehaviour
{

	private bool       clickable                      = false;
	private TextMesh   text                           = null;
	private float      maxOffset;
	private float      minOffset;
	private bool       reachMax                       = false;
	private bool       reachMin                       = false;

	void Start()
	{
		// FindObjectOfType returns the first active TextMesh in the scene, not necessarily one on
		// this object.
		text                    = GameObject.FindObjectOfType<TextMesh>();
		maxOffset							  = Camera.main.transform.right.z;
		minOffset 							  = Camera.main.transform.right.z;

	}

	void Update()
	{

		float offset = Camera.main.transform.right.z;

		if(!reachMax && offset > maxOffset)  //in reachMax this part will not go
		{
			maxOffset = offset;
			if(maxOffset > 0.5f)
			{
				reachMax = true;
			}
		}

		if(!reachMin && offset < minOffset)
		{
			minOffset = offset;
			if(minOffset < -0.5)
			{
				reachMin = true;
			}
		}

		if(reachMax && reachMin)
		{
			text.text               = "对了！这就是体验星河VR的正确姿势";
			Texture   texture                      = Resources.Load<Texture>("guide03");
			GetComponent<MeshRenderer>().material.mainTexture       = texture;
			clickable               = true;
		}
	}

	public void OnPointerClicked()
	{

	}

}
