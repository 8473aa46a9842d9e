/*
 * Shop sounds, random loot, unequip checks, the default item click and hotkey moves for the
 * inventory, written with late-bound property reads and calls through UnityRuntimeServices and
 * RuntimeServices. DoTheDefaultUse takes the same branches as UseInventoryItem, but reads sheathed
 * from the armMove object and compares charges through a runtime operator. UnEquipUnusable and
 * MoveHotKey are coroutines that first wait for the end of a frame, and both work on
 * arrays.inventoryItems through ArrayFindItem like the rest of Inventory. Update drives DragNDrop
 * every frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;
using UnityEngine;
using Boo.Lang.Runtime;

public partial class Inventory : MonoBehaviour
{
	/// <summary>
	/// Each shop sound, here and in the buy and sell variants, plays only while shopAudio is
	/// silent, so a new line never cuts into one already playing. Random.Range with int bounds
	/// excludes the upper bound: with 3 clips the index is 0, 1 or 2.
	/// </summary>
	public virtual void PlaySoundShopGoodbye ()
	{
		if ( !shopAudio.isPlaying )
		{
			object sounds = UnityRuntimeServices.GetProperty ( globalGameControls , "sounds" );
			int count = RuntimeServices.UnboxInt32 ( UnityRuntimeServices.GetProperty ( UnityRuntimeServices.GetProperty ( sounds , "shopGoodbye" ) , "length" ) );
			AudioClip clip = ( AudioClip ) RuntimeServices.Coerce ( RuntimeServices.GetSlice ( sounds , "shopGoodbye" , new object[]{ UnityEngine.Random.Range ( 0 , count ) } ) , typeof ( AudioClip ) );
			shopAudio.loop = false;
			shopAudio.Stop ();
			shopAudio.PlayOneShot ( clip );
		}
	}
	public virtual void PlaySoundShopBuy ()
	{
		if ( !shopAudio.isPlaying )
		{
			object sounds = UnityRuntimeServices.GetProperty ( globalGameControls , "sounds" );
			int count = RuntimeServices.UnboxInt32 ( UnityRuntimeServices.GetProperty ( UnityRuntimeServices.GetProperty ( sounds , "shopBuy" ) , "length" ) );
			AudioClip clip = ( AudioClip ) RuntimeServices.Coerce ( RuntimeServices.GetSlice ( sounds , "shopBuy" , new object[]{ UnityEngine.Random.Range ( 0 , count ) } ) , typeof ( AudioClip ) );
			shopAudio.loop = false;
			shopAudio.Stop ();
			shopAudio.PlayOneShot ( clip );
		}
	}
	public virtual void PlaySoundShopSell ()
	{
		if ( !shopAudio.isPlaying )
		{
			object sounds = UnityRuntimeServices.GetProperty ( globalGameControls , "sounds" );
			int count = RuntimeServices.UnboxInt32 ( UnityRuntimeServices.GetProperty ( UnityRuntimeServices.GetProperty ( sounds , "shopSell" ) , "length" ) );
			AudioClip clip = ( AudioClip ) RuntimeServices.Coerce ( RuntimeServices.GetSlice ( sounds , "shopSell" , new object[]{ UnityEngine.Random.Range ( 0 , count ) } ) , typeof ( AudioClip ) );
			shopAudio.loop = false;
			shopAudio.Stop ();
			shopAudio.PlayOneShot ( clip );
		}
	}
	/// <summary>
	/// CreateRandomSingle returns an ID that is then found in the active floor's worldItems. The
	/// name is read and the item added to the inventory before RemoveWorldItem deletes the entry at
	/// that index, since both reads use it.
	/// </summary>
	public virtual string AddRandomItemToInventory ( int tier )
	{
		int iD = itemFunctions.CreateRandomSingle ( tier );
		object worldItems = UnityRuntimeServices.GetProperty ( UnityRuntimeServices.GetProperty ( worldFunctions , "activeFloor" ) , "worldItems" );
		int id = ArrayFindItem ( ( UnityScript.Lang.Array ) RuntimeServices.Coerce ( worldItems , typeof ( UnityScript.Lang.Array ) ) , iD );
		object worldItem = RuntimeServices.GetSlice ( UnityRuntimeServices.GetProperty ( worldFunctions , "activeFloor" ) , "worldItems" , new object[]{ id } );
		string itemName = ( string ) RuntimeServices.Coerce ( UnityRuntimeServices.GetProperty ( UnityRuntimeServices.GetProperty ( worldItem , "item" ) , "name" ) , typeof ( string ) );
		AddItemAuto ( ( Item ) RuntimeServices.Coerce ( UnityRuntimeServices.GetProperty ( worldItem , "item" ) , typeof ( Item ) ) );
		RemoveWorldItem ( id );
		return itemName;
	}
	/// <summary>
	/// Waits two end-of-frame yields before checking. Each slot holding a positive ID whose item
	/// fails characterData.MeetsRequirements goes back to the inventory; slot 3 also sets
	/// meleeWeaponSlotType to -10 and sheathes, slot 6 holsters the wand.
	/// </summary>
	public virtual IEnumerator UnEquipUnusable ()
	{
		yield return new WaitForEndOfFrame ();
		yield return new WaitForEndOfFrame ();
		int num = 0;
		while ( num < equipmentSlots.Length )
		{
			if ( equipmentSlots [ num ] > 0 )
			{
				int arrayItemID = ArrayFindItem ( arrays.inventoryItems , equipmentSlots [ num ] );
				if ( arrayItemID >= 0 && ! RuntimeServices.ToBool ( UnityRuntimeServices.Invoke ( characterData , "MeetsRequirements" , new object[]{ UnityRuntimeServices.GetProperty ( arrays.inventoryItems [ arrayItemID ] , "item" ) } , typeof ( MonoBehaviour ) ) ) )
				{
					ReAddToInventory ( equipmentSlots [ num ] , - 1 , - 1 );
					if ( num == 3 )
					{
						meleeWeaponSlotType = - 10;
						UnityRuntimeServices.Invoke ( armMove , "Sheathe" , new object[]{} , typeof ( MonoBehaviour ) );
					}
					else if ( num == 6 )
					{
						UnityRuntimeServices.Invoke ( armMove , "HolsterWand" , new object[]{} , typeof ( MonoBehaviour ) );
					}
					// Setting num to -1 lets the num++ below restart the scan at slot 0, so
					// earlier slots are checked again after each removal.
					num = - 1;
				}
			}
			num ++;
		}
		// The image is redrawn once, after the whole scan.
		UpdateCharacterImage ();
	}
	public virtual IEnumerator DoTheDefaultUse ( int iD )
	{
		int itemIndex = ArrayFindItem ( arrays.inventoryItems , iD );
		int itemType = 0;
		if ( itemIndex > - 1 )
		{
			itemType = RuntimeServices.UnboxInt32 ( UnityRuntimeServices.GetProperty ( UnityRuntimeServices.GetProperty ( arrays.inventoryItems [ itemIndex ] , "item" ) , "type" ) );
			int use = typeUses [ itemType ];
			if ( use != - 1 )
			{
				if ( use == 0 )
				{
					// The crafting sheet comes before the shop: with both open, an equip-type
					// click only tries disassembly.
					if ( ! ! craftingSheet.activeInHierarchy )
					{
						if ( RuntimeServices.ToBool ( UnityRuntimeServices.GetProperty ( UnityRuntimeServices.GetProperty ( arrays.inventoryItems [ itemIndex ] , "item" ) , "freeCrafted" ) ) && RuntimeServices.ToBool ( UnityRuntimeServices.Invoke ( characterData , "CanDisassemble" , new object[]{} , typeof ( MonoBehaviour ) ) ) )
						{
							UnityRuntimeServices.Invoke ( crafting , "DisassembleQuery" , new object[]{ arrays.inventoryItems [ itemIndex ] } , typeof ( MonoBehaviour ) );
						}
					}
					else if ( ! ! shopGameObject.activeInHierarchy )
					{
						SellItem ( iD );
					}
					else
					{
						int eIndex = 0;
						// FittingSlot picks the slot from the item type; only entries whose
						// position.z is -1 are equipped, and never while sheathed is -3.
						if ( ! RuntimeServices.EqualityOperator ( UnityRuntimeServices.GetProperty ( armMove , "sheathed" ) , - 3 ) && RuntimeServices.EqualityOperator ( UnityRuntimeServices.GetProperty ( UnityRuntimeServices.GetProperty ( arrays.inventoryItems [ itemIndex ] , "position" ) , "z" ) , - 1 ) )
						{
							eIndex = FittingSlot ( RuntimeServices.UnboxInt32 ( UnityRuntimeServices.GetProperty ( UnityRuntimeServices.GetProperty ( arrays.inventoryItems [ itemIndex ] , "item" ) , "type" ) ) );
							if ( equipmentSlots [ eIndex ] != 0 )
							{
								SniperSwapEquip ( iD , eIndex );
								if ( RuntimeServices.EqualityOperator ( UnityRuntimeServices.GetProperty ( armMove , "sheathed" ) , - 1 ) && eIndex == 3 )
								{
									UpdateCharacterImage ();
								}
							}
							else
							{
								// When the inventory UI is open in these cases the waits are
								// skipped and Equip runs at once.
								if ( RuntimeServices.EqualityOperator ( UnityRuntimeServices.GetProperty ( armMove , "sheathed" ) , - 1 ) && eIndex == 6 )
								{
									if ( ! inventoryUI.activeInHierarchy )
									{
										UnityRuntimeServices.Invoke ( armMove , "SheatheAndDraw" , new object[]{} , typeof ( MonoBehaviour ) );
										while ( RuntimeServices.EqualityOperator ( UnityRuntimeServices.GetProperty ( armMove , "sheathed" ) , 0 ) )
										{
											yield return new WaitForFixedUpdate ();
										}
									}
								}
								else if ( RuntimeServices.EqualityOperator ( UnityRuntimeServices.GetProperty ( armMove , "sheathed" ) , - 2 ) && eIndex == 3 )
								{
									if ( ! inventoryUI.activeInHierarchy )
									{
										UnityRuntimeServices.Invoke ( armMove , "HolsterAndUnsheathe" , new object[]{} , typeof ( MonoBehaviour ) );
										while ( RuntimeServices.EqualityOperator ( UnityRuntimeServices.GetProperty ( armMove , "sheathed" ) , 12 ) )
										{
											yield return new WaitForFixedUpdate ();
										}
									}
								}
								Equip ( iD , eIndex );
							}
						}
					}
				}
				else if ( use == 1 )
				{
					if ( ! ! shopGameObject.activeInHierarchy )
					{
						SellItem ( iD );
					}
					else
					{
						// usedItem is the clone handed to AddItemData; for a stack its charges
						// drop before the write-back, so charges 4 leave 3 stored and pass an item
						// with 3.
						Item usedItem = ( Item ) RuntimeServices.Coerce ( UnityRuntimeServices.Invoke ( UnityRuntimeServices.GetProperty ( arrays.inventoryItems [ itemIndex ] , "item" ) , "Clone" , new object[]{} , typeof ( MonoBehaviour ) ) , typeof ( Item ) );
						if ( RuntimeServices.ToBool ( RuntimeServices.InvokeBinaryOperator ( "op_GreaterThan" , UnityRuntimeServices.GetProperty ( UnityRuntimeServices.GetProperty ( arrays.inventoryItems [ itemIndex ] , "item" ) , "charges" ) , 1 ) ) )
						{
							usedItem.charges --;
							RuntimeServices.SetProperty ( arrays.inventoryItems [ itemIndex ] , "item" , usedItem.Clone () );
							FlushTexts ( 0 );
						}
						else
						{
							RemoveItem ( iD );
						}
						player.audio.PlayOneShot ( drinkSound );
						UnityRuntimeServices.Invoke ( characterData , "AddItemData" , new object[]{ usedItem } , typeof ( MonoBehaviour ) );
						UnityRuntimeServices.Invoke ( characterData , "UpdateCharsheet" , new object[]{} , typeof ( MonoBehaviour ) );
						UpdateHotkeyText ( 0 , 0 );
					}
				}
				else if ( use == 2 )
				{
					if ( ! ! craftingSheet.activeInHierarchy )
					{
						UnityRuntimeServices.Invoke ( crafting , "AddComponent" , new object[]{ arrays.inventoryItems [ itemIndex ] } , typeof ( MonoBehaviour ) );
					}
					else if ( ! ! shopGameObject.activeInHierarchy )
					{
						SellItem ( iD );
					}
				}
			}
		}
	}
	/// <summary>
	/// After one end-of-frame wait the item is added at (x, y), then each hotkey from index 1 up
	/// that holds the old iD takes the ID of the last entry in arrays.inventoryItems, so the new
	/// entry must be last. Example: hotKeys [0, 5, 7, 5] with iD 5 and new ID 12 become [0, 12, 7,
	/// 12]; index 0 is never changed.
	/// </summary>
	public virtual IEnumerator MoveHotKey ( int iD , Item item , int x , int y )
	{
		yield return new WaitForEndOfFrame ();
		AddItem ( item , x , y , true , - 1 , false );
		for ( int i = 1 ; i < hotKeys.Length ; i ++ )
		{
			if ( hotKeys [ i ] == iD )
			{
				hotKeys [ i ] = RuntimeServices.UnboxInt32 ( UnityRuntimeServices.GetProperty ( arrays.inventoryItems [ arrays.inventoryItems.length - 1 ] , "iD" ) );
			}
		}
	}
	public virtual void Update ()
	{
		DragNDrop ();
	}
	public virtual void Main ()
	{
	}
}
