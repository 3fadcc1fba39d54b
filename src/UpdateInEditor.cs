using UnityEngine;

/// <summary>
/// Base for components that also animate in the editor: subclasses put their per-frame work in
/// Update2 and read time through GetTime/GetDeltaTime instead of Time.
/// </summary>
[ExecuteInEditMode]
public class UpdateInEditor : MonoBehaviour
{
	protected virtual void OnEnable()
	{
	}

	protected virtual void OnDisable()
	{
	}

	protected virtual void Update2()
	{
	}

	private void Update()
	{
		Update2();
	}

	protected float GetTime()
	{
		return Time.time;
	}

	protected float GetDeltaTime()
	{
		return Time.deltaTime;
	}
}
