/*
 * Keeps one static instance that shows, orders and removes powerup meters. Weapon and pickup
 * updates map to their own panel. A panel that is not active is shown only for a positive value;
 * it then takes the next rank at the bottom of the stack and plays a sound, and its value is
 * passed on. When a panel finishes hiding it is removed, and the remaining panels are renumbered
 * so the stack closes the gap.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PowerupsGUI : MonoBehaviour {
	private static PowerupsGUI gui;

	public PowerupGUIItem pistolItem;
	public PowerupGUIItem m16Item;
	public PowerupGUIItem shotgunItem;
	public PowerupGUIItem laserItem;
	public PowerupGUIItem rpgItem;
	public PowerupGUIItem chainsawItem;
	public PowerupGUIItem lightningItem;
	public PowerupGUIItem crossbowItem;
	public PowerupGUIItem speedupItem;
	public PowerupGUIItem shieldItem;
	public PowerupGUIItem magnetItem;

	private List<PowerupGUIItem> activePowerups;

	public static void UpdateGUI(WeaponType weaponType, float value)
	{
		// The static entry points do nothing when no instance exists, such as before Awake or
		// after it is destroyed.
		if(gui == null) return;
		gui.updateGUI(weaponType, value);
	}

	public void updateGUI(WeaponType weaponType, float value)
	{
		PowerupGUIItem item;
		switch(weaponType) {
		case WeaponType.Pistol:
			item = pistolItem;
			break;
		case WeaponType.M16:
			item = m16Item;
			break;
		case WeaponType.Shotgun:
			item = shotgunItem;
			break;
		case WeaponType.Laser:
			item = laserItem;
			break;
		case WeaponType.RPG:
			item = rpgItem;
			break;
		case WeaponType.Chainsaw:
			item = chainsawItem;
			break;
		case WeaponType.Lightning:
			item = lightningItem;
			break;
		case WeaponType.Crossbow:
			item = crossbowItem;
			break;
		// Weapon types without a panel are ignored.
		default:
			return;
		}

		if(!activePowerups.Contains(item)) {
			if(value <= 0.0f) {
				return;
			} else {
				item.Show(activePowerups.Count);
				activePowerups.Add(item);
				if(audio != null) {
					audio.Play();
				}
			}
		}

		item.SetValue(value);
	}

	public static void UpdateGUI(PickupType powerupType, float value)
	{
		if(gui == null) return;
		gui.updateGUI(powerupType, value);
	}
	
	public void updateGUI(PickupType powerupType, float value)
	{
		PowerupGUIItem item;
		switch(powerupType) {
		case PickupType.Speed:
			item = speedupItem;
			break;
		case PickupType.Shield:
			item = shieldItem;
			break;
		case PickupType.Magnet:
			item = magnetItem;
			break;
		default:
			return;
		}
		
		if(!activePowerups.Contains(item)) {
			if(value <= 0.0f) {
				return;
			} else {
				item.Show(activePowerups.Count);
				activePowerups.Add(item);
				if(audio != null) {
					audio.Play();
				}
			}
		}

		item.SetValue(value);
	}

	public static void RemoveItem(PowerupGUIItem item)
	{
		if(gui == null) return;
		gui.removeItem(item);
	}

	public void removeItem(PowerupGUIItem item)
	{
		activePowerups.Remove(item);
		// Removing the middle of three panels leaves ranks 0 and 1, so the lower panel slides up
		// 45 units.
		for(int i = 0; i < activePowerups.Count; ++i) {
			activePowerups[i].SetRank(i);
		}
	}

	void Awake()
	{
		activePowerups = new List<PowerupGUIItem>();
		// The most recently awakened instance becomes the one the static methods use.
		gui = this;
	}

	void OnDestroy()
	{
		gui = null;
	}
}
