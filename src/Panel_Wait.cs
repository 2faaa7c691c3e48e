/*
 * Registers itself with UI on start; its binding and invalidation do nothing.
 */
using UnityEngine;

public class Panel_Wait : IPanel
{
	protected override void OnStart()
	{
		UI.AddPanel( this );
		BindUI();
	}

	void BindUI()
    {
    }

    protected override void OnInvalidate()
    {
    }
}
