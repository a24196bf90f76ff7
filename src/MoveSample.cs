/*
 * Drives Pos.x from 0 to 1 over half a second after Move is called, then snaps it back to zero and
 * calls the callback. Calling Move during a run restarts it and replaces the callback.
 */
using System;
using UnityEngine;

/// <summary>
/// 翻页移动：Pos.x在DURATION秒内从0移动到一页宽度(1)，结束后归零并回调
/// </summary>
public class MoveSample : MonoBehaviour
{
    private const float DURATION = 0.5f;

    private float _elapsed;
    private bool _isMoving;
    private Action _onEnd;

    public Vector3 Pos { get; private set; }

    public void Move(Action onEnd)
    {
        _onEnd = onEnd;
        _elapsed = 0;
        _isMoving = true;
    }

    private void Update()
    {
        if (!_isMoving)
        {
            return;
        }
        _elapsed += Time.deltaTime;
        Pos = new Vector3(Mathf.Clamp01(_elapsed / DURATION), 0, 0);
        if (_elapsed >= DURATION)
        {
            _isMoving = false;
            Pos = Vector3.zero;
            if (null != _onEnd)
            {
                _onEnd();
            }
        }
    }
}
