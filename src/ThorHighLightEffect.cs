/*
 * Feeds a highlight mask texture and two offsets into the material of a target UI Graphic. Start
 * assigns the mask once, and UpdateHighLight then writes the _moveX and _moveY shader values.
 * UpdateHighLight does nothing if Start found no material.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ThorHighLightEffect : MonoBehaviour {
    private Material _mat;
    public Texture HighLightTexture;
    public Transform target;
	// Use this for initialization
	void Start () {
        if(null != target)
        {
            _mat = target.GetComponent<UnityEngine.UI.Graphic>().material;
            if(null != _mat && null != HighLightTexture)
            {
                _mat.SetTexture("_highlightMask", HighLightTexture);
            }
        }
	}
    public void UpdateHighLight(float moveX,  float moveY)
    {
       if(null != _mat)
        {
            _mat.SetFloat("_moveX", moveX);
            _mat.SetFloat("_moveY", moveY);
        }
    }
}
