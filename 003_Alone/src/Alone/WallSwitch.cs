/*
 * A wall switch whose effect is supplied from outside through SwitchAction. Any entity's
 * interaction runs the base handling and then the delegate, if one is set.
 */
using System;
using AdventureLib;
using PixelEngine;

namespace Alone
{
	public class WallSwitch : InteractableEntity
	{
		public Action SwitchAction { get; set; }

		public WallSwitch()
			: base()
		{
			Animation = new PixAnimation(PixGame.Instance.GetImage("WallSwitch"), PixGame.PixelScale * 3, PixGame.PixelScale * 3);
			Animation.AddSequence("Default", new int[] { 0 }, 0, false);
		}

		public override void Interact(PixEntity entity)
		{
			base.Interact(entity);
			if (SwitchAction != null) SwitchAction();
		}
	}
}
