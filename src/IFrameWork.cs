/*
 * Base for scene controllers: each Unity callback runs the MANAGER step first and then the
 * subclass hook, and EndScene runs subclass cleanup before MANAGER.OnTerminateScene.
 */
using UnityEngine;

public class IFrameWork : MonoBehaviour {

	void Awake()
	{
		MANAGER.Init();
		MANAGER.CurrentFrameWork = this;

		OnAwake();
	}

	// Use this for initialization
	void Start () {
		MANAGER.OnInitScene();

		OnStartScene();
	}
	
	// Update is called once per frame
	void Update () {
		MANAGER.Update();

		OnUpdateFrame();
	}

	public void EndScene()
	{
		OnEndScene();

		MANAGER.OnTerminateScene();
	}

	protected virtual void OnAwake()
	{
	}

	protected virtual void OnStartScene()
	{
	}

	protected virtual void OnEndScene()
	{
	}

	protected virtual void OnUpdateFrame()
	{
	}
}
