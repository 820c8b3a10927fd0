// Stand-in for the iTween tweening library: RotateTo and MoveTo add an iTween component to the object, which waits
// "delay" seconds and then moves it over "time" seconds (linearly; along "path" when one is given, else to
// "rotation"), in local space when "islocal" is set, and removes itself at the end.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    private bool _isLocal;
    private float _delay;
    private float _time;
    private float _elapsed;
    private Vector3[] _path;
    private Vector3 _fromRotation;
    private Vector3 _toRotation;
    private bool _rotate;

    public static void RotateTo(GameObject target, Hashtable args)
    {
        var tween = Launch(target, args);
        tween._rotate = true;
        tween._toRotation = (Vector3)args["rotation"];
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        var tween = Launch(target, args);
        tween._path = (Vector3[])args["path"];
    }

    private static iTween Launch(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween._isLocal = args.ContainsKey("islocal") && (bool)args["islocal"];
        tween._delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        tween._time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween._elapsed = -1f;
        return tween;
    }

    private void Update()
    {
        if (_delay > 0f)
        {
            _delay -= Time.deltaTime;
            return;
        }
        if (_elapsed < 0f)
        {
            _elapsed = 0f;
            _fromRotation = _isLocal ? transform.localEulerAngles : transform.eulerAngles;
        }
        _elapsed += Time.deltaTime;
        var t = _time > 0f ? Mathf.Clamp01(_elapsed / _time) : 1f;
        if (_rotate)
        {
            var rotation = Vector3.Lerp(_fromRotation, _toRotation, t);
            if (_isLocal)
                transform.localEulerAngles = rotation;
            else
                transform.eulerAngles = rotation;
        }
        if (_path != null && _path.Length > 0)
        {
            var position = PointOnPath(t);
            if (_isLocal)
                transform.localPosition = position;
            else
                transform.position = position;
        }
        if (t >= 1f)
            Destroy(this);
    }

    // The point a fraction t of the way along the path's straight segments, by length.
    private Vector3 PointOnPath(float t)
    {
        var length = 0f;
        for (var i = 1; i < _path.Length; i++)
            length += Vector3.Distance(_path[i - 1], _path[i]);
        var distance = t * length;
        for (var i = 1; i < _path.Length; i++)
        {
            var segment = Vector3.Distance(_path[i - 1], _path[i]);
            if (distance <= segment && segment > 0f)
                return Vector3.Lerp(_path[i - 1], _path[i], distance / segment);
            distance -= segment;
        }
        return _path[_path.Length - 1];
    }
}
