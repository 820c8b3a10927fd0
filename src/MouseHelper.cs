/*
 * Static helpers that cast a ray from a screen position through a camera and report the point or
 * GameObject hit. The position defaults to the mouse and the camera to Camera.main. A miss returns
 * Vector3.zero or null, so from the point alone a hit at the origin looks the same as a miss. The
 * point-only overloads also keep a one-entry cache, keyed on frame, mask and camera, that reuses
 * the last hit within the same frame.
 */
using UnityEngine;

public static class MouseHelper 
{
    /// <summary>
    /// Holds the last successful hit. Misses are never stored, so after a miss each call raycasts
    /// again.
    /// </summary>
    static int _lastFrame = 0;
    static Vector3 _lastRaycast = new Vector3();
    static int _lastMask = 0;
    static Camera _lastCamera = null;
	public static Vector3 GetMouseRaycastPoint(int specificMask, out GameObject collidedObject, bool getWorldPoint = true)
	{
		return GetMouseRaycastPoint(specificMask, out collidedObject, Camera.main, getWorldPoint);
	}

	public static Vector3 GetMouseRaycastPoint(int specificMask, out GameObject collidedObject, Camera camera, bool getWorldPoint = true)
	{
		collidedObject = null;
		var hit = new RaycastHit();

		if(Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, specificMask))
		{
			collidedObject = hit.collider.gameObject;
			// When getWorldPoint is false, the hit point is converted into the local space of the
			// hit transform.
			return getWorldPoint ? hit.point : hit.transform.InverseTransformPoint(hit.point);
		}
		else 
			return Vector3.zero;
	}

	public static GameObject GetMouseRaycastHitGameObject(int specificMask = -1)
	{
		return GetRaycastHitGameObject(Input.mousePosition, specificMask);
	}

	public static GameObject GetMouseRaycastHitGameObject(Camera camera, int specificMask = -1)
	{
		return GetRaycastHitGameObject(Input.mousePosition, camera, specificMask);
	}

	public static GameObject GetRaycastHitGameObject(Vector3 position, int specificMask = -1)
	{
		return GetRaycastHitGameObject(position, Camera.main, specificMask);
	}

	public static GameObject GetRaycastHitGameObject(Vector3 position, Camera camera, int specificMask = -1)
	{
		var hit = new RaycastHit();
		
		// A mask of -1 is treated as no mask and uses the overload without one, which tests only
		// the default raycast layers. Passed as a mask, -1 would select every layer.
		if(specificMask == -1)
		{
			if (Physics.Raycast(camera.ScreenPointToRay(position), out hit, Mathf.Infinity))
				return hit.collider.gameObject;
			else return null;
		}
		else
		{
			if(Physics.Raycast(camera.ScreenPointToRay(position), out hit, Mathf.Infinity, specificMask))
				return hit.collider.gameObject;
			else return null;
		}
	}

	public static Vector3 GetMouseRaycastPoint(int specificMask = -1)
	{
		return GetMouseRaycastPoint(Camera.main, specificMask);
	}

    public static Vector3 GetMouseRaycastPoint(Camera camera, int specificMask = -1)
    {
        // A repeat call in the same frame with the same mask and camera returns the stored point
        // without raycasting; for example, two calls at frame 500 with mask -1 and Camera.main do
        // only one raycast.
        if (_lastFrame == Time.frameCount && _lastMask == specificMask && _lastCamera == camera)
        {
            return _lastRaycast;
        }

		var hit = new RaycastHit();

		if(specificMask == -1)
		{
			if(Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
			{
				_lastFrame = Time.frameCount;
				_lastMask = specificMask;
				_lastCamera = camera;
                _lastRaycast = hit.point;
				return hit.point;
			}
			else 
                return Vector3.zero;
		}
		// Reached only when a mask other than -1 was given.
		if(Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition),
		                   out hit,
		                   Mathf.Infinity, specificMask))
		{
			_lastFrame = Time.frameCount;
			_lastMask = specificMask;
			_lastCamera = camera;
            _lastRaycast = hit.point;
			return hit.point;
		}
		else 
            return Vector3.zero;
    }
}
