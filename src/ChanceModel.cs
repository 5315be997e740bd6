/*
 * Maps one Parse row to typed properties. Each getter and setter reads or writes the stored field
 * under the same key that its ParseFieldName attribute names.
 */
using UnityEngine;

using System;
using Parse;

[ParseClassName("TblChance")]
public class ChanceModel : ParseObject 
{
	public ChanceModel()
	{
	}

	[ParseFieldName("potUser")]
	public object potUser
	{
		get
		{
			return GetProperty<object>("potUser");
		}
		
		set
		{
			SetProperty<object>(value, "potUser");
		}
	}
	
	[ParseFieldName("potFriendUser")]
	public object potFriendUser
	{
		get
		{
			return GetProperty<object>("potFriendUser");
		}
		
		set
		{
			SetProperty<object>(value, "potFriendUser");
		}
	}

	/// <summary>
	/// The key string here must match the attribute name, or the property and its declared field
	/// would refer to different stored values.
	/// </summary>
	[ParseFieldName("registDT")]
	public DateTime registDT
	{
		get
		{
			return GetProperty<DateTime>("registDT");
		}
		
		set
		{
			SetProperty<DateTime>(value, "registDT");
		}
	}
}
