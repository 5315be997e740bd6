/*
 * Sorts strip types into categories through switch statements, and every method returns false, or
 * NORMAL, for any type it does not list. The categories overlap: NORMAL_ROW is usable for reel
 * strip rates but is excluded from incremented rates, while BOSS_TITLE counts as a boss strip yet
 * appears in neither rate list.
 */
using UnityEngine;

public class StripTypeHelper 
{
	public static bool IsNormalStrip ( EnumStripType stripType )
	{
		switch ( stripType )
		{
		case EnumStripType.NORMAL_HIGH:
		case EnumStripType.NORMAL_ROW:
			return true;
		}
		return false;
	}
	
	public static bool IsChanceStrip ( EnumStripType stripType )
	{
		switch ( stripType )
		{
		case EnumStripType.CHANCE_GREEN:
		case EnumStripType.CHANCE_BLUE:
		case EnumStripType.CHANCE_ORANGE:
			return true;
		}
		return false;
	}

	public static bool IsBonusGameStrip ( EnumStripType stripType )
	{
		switch ( stripType )
		{
		case EnumStripType.BONUS_GAME:
			return true;
		}
		return false;
	}
	
	public static bool IsBossStrip ( EnumStripType stripType )
	{
		switch ( stripType )
		{
		case EnumStripType.BOSS_TITLE:
		case EnumStripType.BOSS:
			return true;
		}
		return false;
	}
	public static bool IsFreeSpinStrip ( EnumStripType stripType )
	{
		switch ( stripType )
		{
		case EnumStripType.FREE_SPIN:
			return true;
		}
		return false;
	}
	public static bool IsMultiplyWildStrip ( EnumStripType stripType )
	{
		switch ( stripType )
		{
		case EnumStripType.MULTIPLY_WILD:
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// True for the normal, boss and chance strips; BOSS_TITLE, FREE_SPIN, BONUS_GAME and
	/// MULTIPLY_WILD return false.
	/// </summary>
	public static bool IsUsableReelStripRate ( EnumStripType stripType )
	{
		switch ( stripType )
		{
		case EnumStripType.NORMAL_HIGH:
		case EnumStripType.BOSS:
		case EnumStripType.CHANCE_GREEN:
		case EnumStripType.CHANCE_BLUE:
		case EnumStripType.CHANCE_ORANGE:
		case EnumStripType.NORMAL_ROW:
			return true;
		}
		return false;
	}
	/// <summary>
	/// The same set as IsUsableReelStripRate except NORMAL_ROW, which returns false here.
	/// </summary>
	public static bool IsEnableIncrementRateType ( EnumStripType stripType )
	{
		switch ( stripType )
		{
		case EnumStripType.NORMAL_HIGH:
		case EnumStripType.BOSS:
		case EnumStripType.CHANCE_GREEN:
		case EnumStripType.CHANCE_BLUE:
		case EnumStripType.CHANCE_ORANGE:
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Picks the spin system for a strip. Both boss types map to BOSS and the three chance colors
	/// to CHANCE, while NORMAL_HIGH, NORMAL_ROW and any unlisted type fall through to NORMAL.
	/// </summary>
	public static EnumSpinSystemType ConvertEnumStripType ( EnumStripType stripType )
	{
		switch ( stripType )
		{
		case EnumStripType.BOSS_TITLE:
		case EnumStripType.BOSS:
			return EnumSpinSystemType.BOSS;
		case EnumStripType.CHANCE_GREEN:
		case EnumStripType.CHANCE_BLUE:
		case EnumStripType.CHANCE_ORANGE:
			return EnumSpinSystemType.CHANCE;
		case EnumStripType.FREE_SPIN:
			return EnumSpinSystemType.FREE_SPIN;
		case EnumStripType.BONUS_GAME:
			return EnumSpinSystemType.BONUS_GAME;
		case EnumStripType.MULTIPLY_WILD:
			return EnumSpinSystemType.MULTIPLY_WILD;
		}
		return EnumSpinSystemType.NORMAL;
	}
}
