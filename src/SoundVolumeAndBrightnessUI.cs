/*
 * Drives a shader progress value for a volume or brightness bar. Init caches the material of the
 * Image at Foreground/Progress and retries each frame until it is found. Update then writes
 * Progress, which the setter clamps to 0..1, into the material's _Progress float in steps of one
 * tenth.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundVolumeAndBrightnessUI : MonoBehaviour
{
    private float progress = 0;
    public SoundVolumeAndBrightnessType SoundVolumeAndBrightnessType { get; set; }
    public float Progress { 
        get { 
            return progress; 
        } 
        set {
            progress = Mathf.Clamp(value, 0, 1);
        } 
    }
    private Material progressMaterial;
    // Use this for initialization
    void Awake()
    {
        Init();
    }
    void Start()
    {
        Init();
    }
    void Update()
    {
        Init();
        UpdateUI();
    }
    private void OnDestroy()
    {
        if (progressMaterial)
        {
            progressMaterial.SetFloat("_Progress", 0.3f);
        }
    }
    void Init()
    {
        if (progressMaterial == null)
        {
            Transform progress = transform.Find("Foreground/Progress");
            if (progress)
            {
                var image = progress.gameObject.GetComponent<Image>();
                if (image)
                {
                    progressMaterial = image.material;
                }
            }
        }
    }
    void UpdateUI()
    {
        if (progressMaterial)
        {
            //(int)(Progress * 10)取得进11次度，进度为0时，还是有一小部分显示。所以需要除以10，让显示为0.
            float _progress = (int)(Progress * 10) / 10f;
            progressMaterial.SetFloat("_Progress", _progress);
        }
    }
}
