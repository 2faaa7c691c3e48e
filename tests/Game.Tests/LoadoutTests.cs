/*
 * Drives the lobby's weapon, drone and booster panels through Player commands, then checks the
 * PLAYER loadout arrays and the printed screen after each drop or touch. Each test builds a saved
 * account with Game.Account and opens a popup with Game.Open. It records Host.Exceptions first and
 * asserts at the end that the count is unchanged. Slot paths use one-based slot numbers while the
 * PLAYER arrays are zero-based, so slot 2 is index 1.
 */
using UnityEngine;
using Xunit;

/// <summary>J12: the loadout of weapons, drones and boosters, equipped by drag and drop in the lobby's panels.</summary>
public class LoadoutTests
{
	/// <summary>
	/// Completed by a one-based slot number: Weapon + "2" is the slot read as PLAYER.weapons[1].
	/// </summary>
	const string Weapon = "UIPanel_Lobby_Weapon/Group_Slot/Slot_";
	const string Drone = "UIPanel_Lobby_Drone/Group_Slot/Slot_";
	const string Booster = "UIPanel_Lobby_Booster/Group_Slot/Slot_";

	/// <summary>
	/// The key of the weapon at zero-based index i, or null for an empty slot, so the asserts can
	/// compare keys without a null check.
	/// </summary>
	static string Key(int i)
	{
		return PLAYER.weapons[i] == null ? null : PLAYER.weapons[i].Info.key;
	}

	[Fact]
	public void WeaponsAreEquippedSwappedAndUnequipped()
	{
		// Plazma at level 1 is a second owned weapon that can be dragged next to the starting
		// Particle.
		Game.Account(100000, 3000, () => ACCOUNT.weapons["Plazma"].level = 1);
		int errors = Host.Exceptions;
		// Two pages forward is the weapon page, then its popup.
		Game.Open(2, "press Lobby_Equip_Weapon OnButton_Popup_Weapons");

		Game.Do("drop ListItem_Weapon#2/Sprite_Icon " + Weapon + "2", "run 2");
		Assert.Equal("Plazma", Key(1));
		Assert.Contains("Group_Slot/Slot_2/Sprite_Icon [Icon_Weapon_Plazma_On]", Player.Screen());
		// Dragging slot 1 onto slot 2 swaps them: Particle in slot 1 and Plazma in slot 2 become
		// Plazma, Particle.
		Game.Do("drop " + Weapon + "1 " + Weapon + "2", "run 2");
		Assert.Equal("Plazma", Key(0));
		Assert.Equal("Particle", Key(1));

		// a locked slot takes nothing; an unowned weapon is not dragged
		Game.Do("drop ListItem_Weapon#1/Sprite_Icon " + Weapon + "3", "drop ListItem_Weapon#3/Sprite_Icon " + Weapon + "1", "run 2");
		Assert.Equal("Plazma", Key(0));
		Assert.Equal("Particle", Key(1));
		Assert.Null(PLAYER.weapons[2]);

		// The first click on a filled slot leaves it equipped, and only the second, a few frames
		// later, empties it.
		Game.Do("touch " + Weapon + "1 click", "run 3", "touch " + Weapon + "1 click", "run 2");
		Assert.Null(PLAYER.weapons[0]);
		Game.Do("press UIPanel_Lobby_Weapon OnButtonClose", "run 2");
		Assert.DoesNotContain("Group_Weapon/Slot_1/Name", Player.Screen());
		Assert.Contains("Group_Weapon/Slot_2/Name: Particle Gun", Player.Screen());
		// Closing the panel leaves no drag item objects in the scene.
		Assert.Empty(Host.FindAll<DragItem_Weapon>());
		Assert.Equal(errors, Host.Exceptions);

		// kept by the next save (a purchase)
		Game.Do("press UIPanel_Lobby_Main OnButton_Critical", "run 1", "press Panel_ConfirmBuy OnYes", "run 1");
		// Game.Start re-enters from the title over the same data folder, so these values come from
		// the saved file.
		Game.Start();
		Assert.Null(PLAYER.weapons[0]);
		Assert.Equal("Particle", Key(1));
	}

	[Fact]
	public void DronesAndBoostersAreEquippedAndSwapped()
	{
		// Two owned drones and two Battery booster charges to equip.
		Game.Account(30000, 3000, () => { ACCOUNT.drones["Battery"].level = ACCOUNT.drones["Cell"].level = 1; ACCOUNT.boosters["Battery"].count = 2; });
		int errors = Host.Exceptions;
		// Kept to assert identity: PLAYER.drones holds the account's own drone instances.
		INST.Drone battery = ACCOUNT.drones["Battery"], cell = ACCOUNT.drones["Cell"];
		Game.Open(-2, "press Lobby_Equip_Drone OnButton_Popup_Drones");

		Game.Do("drop ListItem_Drone#1/Sprite_Icon " + Drone + "1", "drop ListItem_Drone#2/Sprite_Icon " + Drone + "2", "run 2");
		Assert.Equal(new INST.Drone[] { battery, cell, null }, PLAYER.drones);
		// Dropping the equipped Battery onto Cell's slot swaps them rather than duplicating
		// Battery.
		Game.Do("drop ListItem_Drone#1/Sprite_Icon " + Drone + "2", "run 2");
		Assert.Equal(new INST.Drone[] { cell, battery, null }, PLAYER.drones);
		// Neither drop changes the array: item 3 is not owned, and this list item dropped on slot
		// 3 leaves it empty.
		Game.Do("drop ListItem_Drone#3/Sprite_Icon " + Drone + "1", "drop ListItem_Drone#2/Sprite_Icon " + Drone + "3", "run 2");
		Assert.Equal(new INST.Drone[] { cell, battery, null }, PLAYER.drones);
		Game.Do("touch " + Drone + "1 click", "run 3");
		Assert.Same(cell, PLAYER.drones[0]);
		Game.Do("touch " + Drone + "1 click", "run 2");
		Assert.Equal(new INST.Drone[] { null, battery, null }, PLAYER.drones);
		Game.Do("press UIPanel_Lobby_Drone OnButtonClose", "run 2");
		Assert.Contains("Equip_Drone/Group_Drone/Slot_2/Icon [Icon_Drone_Battery]", Player.Screen());
		// One drone object in the lobby scene, matching the one drone left equipped.
		Assert.Single(Host.FindAll<Object_Drone>());

		Game.Open(1, "press Lobby_Equip_Booster OnButton_Popup_Boosters");
		Game.Do("drop ListItem_Booster#1/Sprite_Icon " + Booster + "1", "drop ListItem_Booster#2/Sprite_Icon " + Booster + "2", "run 2");
		// As with drones, an equipped booster dropped on the other slot swaps: Battery, Energy
		// becomes Energy, Battery.
		Game.Do("drop ListItem_Booster#1/Sprite_Icon " + Booster + "2", "run 2");
		Assert.Equal(new INST.Booster[] { ACCOUNT.boosters["Energy"], ACCOUNT.boosters["Battery"] }, PLAYER.boosters);
		Assert.Contains("Group_Slot/Slot_2/Label_Count: x2", Player.Screen());
		// a drone dropped on a booster slot is not taken
		UI.SetVisiblePanel<UIPanel_Lobby_Drone>(true);
		// The drone panel is made visible directly and given a frame, so its list item exists to
		// drag onto a booster slot.
		Game.Do("run 1", "drop ListItem_Drone#2/Sprite_Icon " + Booster + "1", "run 2");
		Assert.Equal("Energy", PLAYER.boosters[0].Info.key);
		Assert.Equal(errors, Host.Exceptions);
	}
}
