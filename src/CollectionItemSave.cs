/*
 * Saves one collection item as a SaveId plus a single flags field; Locked, IsAvailable and
 * AvailableInMyShop are views onto bits of Flags and are not stored separately.
 */
using GameDevWare.Serialization;
using System;

[TypeSerializer(typeof(CollectionItemSaveSerializer))]
public class CollectionItemSave
{
	[ExtendedDataMember("si")]
	public int SaveId { get; set; }

	[ExtendedDataMember("f")]
	public SaveFlags Flags { get; set; }

	public bool Locked
	{
		get { return CheckFlags(SaveFlags.Locked); }
		set { SetFlags(SaveFlags.Locked, value); }
	}

	public bool IsAvailable
	{
		get { return CheckFlags(SaveFlags.IsAvailable); }
		set { SetFlags(SaveFlags.IsAvailable, value); }
	}

	public bool AvailableInMyShop
	{
		get { return CheckFlags(SaveFlags.AvailableInMyShop); }
		set { SetFlags(SaveFlags.AvailableInMyShop, value); }
	}

	public void SetFlags(SaveFlags flags, bool value)
	{
		if (value)
		{
			this.Flags |= flags;
		}
		else
		{
			this.Flags = (this.Flags & ~flags);
		}
	}

	/// <summary>
	/// True only when every bit in flags is set: with Flags 3, Locked checks true but
	/// AvailableInMyShop (4) checks false, and None always checks true.
	/// </summary>
	public bool CheckFlags(SaveFlags flags)
	{
		return (this.Flags & flags) == flags;
	}

	[Flags]
	public enum SaveFlags
	{
		None = 0,
		Locked = 1,
		IsAvailable = 2,
		AvailableInMyShop = 4,
	}
}
