/*
 * Animates the skybox's _WaterMask texture by loading numbered water frames from Resources about
 * every 1/30 second (30/900 s), playing frames 0 to 99 forward and then back down.
 */
using UnityEngine;
using Client.Util;

public class WaterEffect : MonoBehaviour
{
    private Material _material;
    private int _textureIndex;
    private float _counter;

    private const int _totalWaterTextureNum = 100;
    int deltaStep = 1;
    float _frequency = 30f/900.0f;

    void Awake()
    {
        _material = RenderSettings.skybox;
    }

    // Use this for initialization
    void Start()
    {
        _LoadWaterTexture();
    }

    // Update is called once per frame
    void Update()
    {
        // Overshoot past _frequency is dropped when the counter resets.
        if (_counter > _frequency)
        {
            _counter = 0f;
           
            
            _textureIndex = (_textureIndex + deltaStep) % _totalWaterTextureNum;
            _LoadWaterTexture();
            // At 99 the step becomes 99, which modulo 100 steps back by one: 99 → 98 → 97. At 0
            // the step returns to +1.
            if (_textureIndex == (_totalWaterTextureNum - 1))
            {
                deltaStep = _totalWaterTextureNum - 1;
            }else if (_textureIndex == 0)
            {
                deltaStep = 1;
            }
        }

        _counter += Time.deltaTime;
    }

    private void _LoadWaterTexture()
    {
        Texture texture = Resources.Load("Textures/FrameAnimation/Water/water00" + Formatter.TwoDigit(_textureIndex)) as Texture;
        _material.SetTexture("_WaterMask", texture);
    }
}
