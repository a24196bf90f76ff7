// Stand-in for the iTween tweening asset (not the asset itself): RotateBy turns an object by a
// fraction of a full turn per axis over "time" seconds, again and again when "loopType" is "loop".
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Vector3 _amount;
    private float _time = 1f;
    private float _elapsed;
    private bool _loop;
    private Space _space = Space.Self;
    private Quaternion _from;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween._amount = new Vector3(Number(args, "x"), Number(args, "y"), Number(args, "z")) * 360f;
        if (args.ContainsKey("time")) tween._time = Number(args, "time");
        tween._loop = "loop".Equals(args["loopType"]);
        if ("Space.World".Equals(args["space"]) || Equals(Space.World, args["space"])) tween._space = Space.World;
        tween._from = tween._space == Space.World ? target.transform.rotation : target.transform.localRotation;
    }

    private static float Number(Hashtable args, string key)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : 0f;
    }

    private void Update()
    {
        _elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(_elapsed / _time);
        Quaternion turn = Quaternion.Euler(_amount * t);
        if (_space == Space.World) transform.rotation = turn * _from;
        else transform.localRotation = _from * turn;
        if (t < 1f) return;
        if (_loop) _elapsed = 0;
        else Destroy(this);
    }
}
