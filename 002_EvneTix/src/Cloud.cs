/*
 * Keeps a set of local player preferences in step with one cloud save slot through the Android
 * game-services plugin. Each preference is wrapped in an entry that can write itself into a byte
 * range (`fill`), report its byte size (`length`) and merge an incoming range into the local value
 * (`sync`). `BuildDatas` collects these entries into `datas` under string keys. The `data`
 * property serializes that dictionary through `CloudUtils`, and assigning to it merges a received
 * blob back key by key. Local changes raise a dirty flag, and `LateUpdate` uploads the blob only
 * after ten quiet seconds and only if the bytes differ from the last upload.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO.Compression;
using System;
using Ionic.Zip;

/// <summary>
/// Because of this attribute, `Awake` and `Start` also run in the editor, so both guard their work
/// with `Application.isPlaying`.
/// </summary>
[ExecuteInEditMode]
public class Cloud : MonoBehaviour
{
	/// <summary>
	/// Serializable wrapper whose `f` is added to `datas` as a `Data` entry and whose `smallName`
	/// forms its key.
	/// </summary>
	[System.Serializable]
	public class DataProvider : ScriptField<Data>
	{

	}

	/// <summary>
	/// Base for scene components that act as sync entries; `BuildDatas` keys each one by its
	/// GameObject name, so two behaviours on objects with the same name collide.
	/// </summary>
	public abstract class DataBehaviour : MonoBehaviour, CloudUtils.DataFiller, Data
	{
		public abstract int length();
		public abstract void fill(byte[] data, int start);
		public abstract void sync(byte[] data, int start, int size, DataVersion exVersion); 
		public abstract void register_onchange(Action onchange);
	}

	[System.Serializable]
	public class PlayerPreferenceBoolData : CloudUtils.DataFiller, Data
	{
		/// <summary>
		/// Merge rule for one flag. With `resolveOr` a local false becomes true if the remote byte
		/// is 1; with `resolveAnd` a local true becomes false unless the remote byte is 1.
		/// </summary>
		public enum resolver
		{
			resolveOr,
			resolveAnd
		}

		public ScriptFieldPlayerPreferenceBool pref;
		public resolver solve;

		public int length()
		{
			// One byte per flag: 1 for true, 0 for false.
			return 1;
		}

		public void fill(byte[] b, int index)
		{
			b[index] = (pref.f.val) ? (byte)1 : (byte)0;
		}

		/// <summary>
		/// Only a remote byte equal to exactly 1 counts as true, so any other value reads as false.
		/// </summary>
		public void sync(byte[] b, int index, int length, DataVersion exVersion)
		{
			switch (solve)
			{
				case resolver.resolveAnd:
					pref.f.val = pref.f.val && (b[index] == (byte)1);
					break;

				case resolver.resolveOr:
					pref.f.val = pref.f.val || (b[index] == (byte)1);
					break;
			}

		}

		public void register_onchange(Action onchg)
		{
			pref.f.addOnChange(onchg);
		}
	}

	[System.Serializable]
	public class PlayerPreferenceIntData : CloudUtils.DataFiller, Data
	{
		/// <summary>
		/// `resolveLarger` keeps the maximum of local and remote, for example local 7 and remote 12
		/// give 12. `resolveSmaller` keeps the minimum.
		/// </summary>
		public enum resolver
		{
			resolveLarger,
			resolveSmaller
		}

		public ScriptFieldPlayerPreference pref;
		public resolver solve;

		public int length()
		{
			return 4;
		}

		public void fill(byte[] b, int index)
		{
			// `BitConverter` writes 4 bytes in machine byte order, and `sync` reads them back with
			// the same converter.
			byte[] tmp = BitConverter.GetBytes(pref.f.val);
			foreach (byte c in tmp)
				b[index++] = c;
		}

		public void sync(byte[] b, int index, int length, DataVersion exVersion)
		{
			int val = BitConverter.ToInt32(b, index);
			switch (solve)
			{
				case resolver.resolveLarger:
					pref.f.val = Mathf.Max(pref.f.val, val);
					break;

				case resolver.resolveSmaller:
					pref.f.val = Mathf.Min(pref.f.val, val);
					break;
			}

		}

		public void register_onchange(Action onchg)
		{
			pref.f.addOnChange(onchg);
		}
	}

	[System.Serializable]
	public class PlayerPreferenceFloatData : CloudUtils.DataFiller, Data
	{
		public enum resolver
		{
			resolveLarger,
			resolveSmaller
		}

		public ScriptFieldPlayerPreferenceFloat pref;
		public resolver solve;

		public int length()
		{
			return 4;
		}

		public void fill(byte[] b, int index)
		{
			byte[] tmp = BitConverter.GetBytes(pref.f.val);
			foreach (byte c in tmp)
				b[index++] = c;
		}

		public void sync(byte[] b, int index, int length, DataVersion exVersion)
		{
			// The float is merged through `Mathf.Max`/`Mathf.Min` on the decoded value, the same
			// way the int entry is.
			float val = BitConverter.ToSingle(b, index);
			switch (solve)
			{
				case resolver.resolveLarger:
					pref.f.val = Mathf.Max(pref.f.val, val);
					break;

				case resolver.resolveSmaller:
					pref.f.val = Mathf.Min(pref.f.val, val);
					break;
			}

		}

		public void register_onchange(Action onchg)
		{
			pref.f.addOnChange(onchg);
		}
	}

	[System.Serializable]
	public class PlayerPreferenceTransactionData : CloudUtils.DataFiller, Data
	{
		public ScriptFieldPlayerPreferenceTransaction pref;
	
		public int length()
		{
			// The byte size is delegated to `CloudUtils` so this entry stays in step with
			// `FillPpt`, which writes the bytes.
			return CloudUtils.TransactionLength;
		}

		public void fill(byte[] b, int index)
		{
			CloudUtils.FillPpt(pref.f, b, index);
		}

		/// <summary>
		/// Reads the remote total as 4 bytes, then the remote spent amount. Spent is 8 bytes when
		/// the incoming blob's `version_cloud` is non-zero and 4 bytes when it is zero, so older
		/// blobs still decode.
		/// </summary>
		public void sync(byte[] b, int index, int length, DataVersion exVersion)
		{
			int othertotal = BitConverter.ToInt32(b, index); index += 4;
			long otherspent = (exVersion.version_cloud != 0) ? BitConverter.ToInt64(b, index) : BitConverter.ToInt32(b, index);

			// The side with the larger total plus spent wins outright. For example, local 10+5=15
			// against remote 8+9=17 forces 8 and 9.
			if (othertotal + otherspent > pref.f.val + pref.f.spent)
				pref.f.unsafeForce(othertotal, otherspent);

			// On a tie in the sum, the side with the lower remaining total wins. Local 10+5
			// against remote 7+8 forces 7 and 8, while remote 12+3 leaves local unchanged.
			if (othertotal + otherspent == pref.f.val + pref.f.spent)
				if (othertotal < pref.f.val)
					pref.f.unsafeForce(othertotal, otherspent);

		}

		public void register_onchange(Action onchg)
		{
			pref.f.addOnChange(onchg);
		}

	}

	/// <summary>
	/// Overridable entries replace the local value outright instead of merging; `DataBag` uses
	/// them.
	/// </summary>
	public class OverridableTransaction : CloudUtils.DataFiller, OverridableData
	{
		private PlayerPreferenceTransaction ppt;
		public OverridableTransaction(PlayerPreferenceTransaction ppt)
		{
			this.ppt = ppt;
		}

		public void fill(byte[] datas, int index)
		{
			CloudUtils.FillPpt(ppt, datas, index);
		}

		public int length()
		{
			return CloudUtils.TransactionLength;
		}

		public void OverrideData(byte[] b, int index, int size)
		{
			// The value and spent amount are decoded by `CloudUtils` helpers that match the layout
			// `FillPpt` writes.
			ppt.unsafeForce(CloudUtils.GetTransactionVal(b, index), CloudUtils.GetTransactionSpent(b, index));
		}
	}

	public class OverridablePlayerPref : CloudUtils.DataFiller, OverridableData
	{
		private PlayerPreference pp;
		public OverridablePlayerPref(PlayerPreference pp)
		{
			this.pp = pp;
		}

		public void fill(byte[] datas, int index)
		{
			CloudUtils.FillInt(pp.val, datas, index);
		}

		public int length()
		{
			return 4;
		}

		public void OverrideData(byte[] b, int index, int size)
		{
			pp.val = BitConverter.ToInt32(b, index);
		}
	}

	public class OverridablePlayerPrefEnum<T> : CloudUtils.DataFiller, OverridableData
	where T:IConvertible
	{
		private PlayerPreferenceEnum<T> pp;
		public OverridablePlayerPrefEnum(PlayerPreferenceEnum<T> pp)
		{
			this.pp = pp;
		}

		public void fill(byte[] datas, int index)
		{
			// The enum is widened to `Int64` and stored as 8 bytes, so any underlying enum type
			// fits the fixed `length` of 8.
			CloudUtils.FillLong(Convert.ToInt64(pp.val), datas, index);
		}

		public int length()
		{
			return 8;
		}

		public void OverrideData(byte[] b, int index, int size)
		{
			// `Enum.ToObject` turns the stored `Int64` back into the enum type `T`.
			pp.val = ((T) Enum.ToObject(typeof(T), BitConverter.ToInt64(b, index)));
		}
	}

	public class OverridablePlayerPrefTransaction : CloudUtils.DataFiller, OverridableData
	{
		private PlayerPreferenceTransaction pp;
		public OverridablePlayerPrefTransaction(PlayerPreferenceTransaction pp)
		{
			this.pp = pp;
		}

		public void fill(byte[] datas, int index)
		{
			// Layout is `val` as 4 bytes at `index`, then `spent` as 8 bytes at `index + 4`, and
			// `OverrideData` reads the same offsets.
			CloudUtils.FillInt(pp.val, datas, index);
			CloudUtils.FillLong(pp.spent, datas, index + 4);
		}

		public int length()
		{
			return CloudUtils.TransactionLength;
		}

		public void OverrideData(byte[] b, int index, int size)
		{
			pp.unsafeForce(BitConverter.ToInt32(b, index), BitConverter.ToInt64(b, index + 4));
		}
	}

	public class OverridablePlayerPrefDateTime : CloudUtils.DataFiller, OverridableData
	{
		private PlayerPreferenceDateTime pp;
		public OverridablePlayerPrefDateTime(PlayerPreferenceDateTime pp)
		{
			this.pp = pp;
		}

		public void fill(byte[] datas, int index)
		{
			// Stores the raw `longval` as 8 bytes.
			CloudUtils.FillLong(pp.longval, datas, index);
		}

		public int length()
		{
			return 8;
		}

		public void OverrideData(byte[] b, int index, int size)
		{
			pp.longval = BitConverter.ToInt64(b, index);
		}
	}

	public class OverridablePlayerPrefBool : CloudUtils.DataFiller, OverridableData
	{
		private PlayerPreferenceBool pp;
		public OverridablePlayerPrefBool(PlayerPreferenceBool pp)
		{
			this.pp = pp;
		}

		public void fill(byte[] datas, int index)
		{
			// The flag takes a full 4-byte int, unlike the 1-byte flags of the sync entries; any
			// non-zero int reads back as true.
			CloudUtils.FillInt((pp.val == true) ? 1 : 0, datas, index);
		}

		public int length()
		{
			return 4;
		}

		public void OverrideData(byte[] b, int index, int size)
		{
			pp.val = BitConverter.ToInt32(b, index) != 0;
		}
	}

	/// <summary>
	/// Stores an int count followed by the cells, so arrays saved with a different length can still
	/// be restored.
	/// </summary>
	public class OverridablePlayerPrefArrayInt : CloudUtils.DataFiller, OverridableData
	{
		private IPlayerPreferenceArrayInt pp;
		private int len;
		private int default_;
		public OverridablePlayerPrefArrayInt(IPlayerPreferenceArrayInt pp, int length, int default_)
		{
			this.pp = pp;
			this.len = length;
			this.default_ = default_;
		}

		public void fill(byte[] datas, int index)
		{
			CloudUtils.FillInt(len, datas, index);
			// `index` advances before each write, which skips the count at offset 0. Cell `i`
			// lands at `index + 4*(i+1)`.
			for (int i = 0; i < len; i++)
			{
				index += 4;
				CloudUtils.FillInt(pp[i], datas, index);
			}
		}

		public int length()
		{
			// Count plus cells; for example, `len` 5 gives 4*6 = 24 bytes.
			return 4 * (len+1);
		}

		public void OverrideData(byte[] b, int index, int size)
		{
			int length = BitConverter.ToInt32(b, index);
			// Only the overlap is copied. A stored count of 3 with `len` 5 reads 3 cells and sets
			// cells 3 and 4 to `default_`, and a stored count larger than `len` has its extra
			// cells ignored.
			int readCount = Mathf.Min(len, length);
			for (int i = 0; i < readCount; i++)
			{
				index += 4;
				pp[i] = BitConverter.ToInt32(b, index);
			}

			for (int i = readCount; i < len; i++)
				pp[i] = default_;
		}
	}

	/// <summary>
	/// Stores `dim1` and `dim2` followed by the cells in row-major order, `i2` varying fastest.
	/// </summary>
	public class OverridablePlayerPrefArray2DInt : CloudUtils.DataFiller, OverridableData
	{
		private IPlayerPreferenceArray2DInt pp;
		private int dim1;
		private int dim2;
		private int default_;
		public OverridablePlayerPrefArray2DInt(IPlayerPreferenceArray2DInt pp, int dim1, int dim2, int default_)
		{
			this.pp = pp;
			this.dim1 = dim1;
			this.dim2 = dim2;
			this.default_ = default_;
		}

		public void fill(byte[] datas, int index)
		{
			CloudUtils.FillInt(dim1, datas, index); index+=4;
			// `index` is not advanced here because the loop adds 4 before each cell write, so the
			// first cell lands at offset 8.
			CloudUtils.FillInt(dim2, datas, index); 
			for (int i1 = 0; i1 < dim1; i1++)
			for (int i2 = 0; i2 < dim2; i2++)
			{
				index += 4;
				CloudUtils.FillInt(pp[i1,i2], datas, index);
			}
		}

		/// <summary>
		/// The two header ints and the cells.
		/// </summary>
		public int length()
		{
			return 4 * (dim1*dim2 + 2);
		}

		public void OverrideData(byte[] b, int index, int size)
		{
			int l1 = BitConverter.ToInt32(b, index); index+=4;
			int l2 = BitConverter.ToInt32(b, index); index+=4;
			// Cells are read using the stored dimensions so the row stride matches the writer's.
			for (int i1 = 0; i1 < l1; i1++)
				for (int i2 = 0; i2 < l2; i2++)
			{
				pp[i1,i2] = BitConverter.ToInt32(b, index);
				index+=4;
			}

			// Any cell outside the stored rectangle is reset to `default_`. For example, stored
			// 2×3 against local 3×3 resets row 2.
			for (int i1 = 0; i1 < dim1; i1++)
				for (int i2 = 0; i2 < dim2; i2++)
					if (i1 >= l1 || i2 >= l2)
						pp[i1,i2] = default_;
		}
	}

	public class OverridablePlayerPrefArrayBool : CloudUtils.DataFiller, OverridableData
	{
		private IPlayerPreferenceArrayBool pp;
		private int len;
		private bool default_;
		public OverridablePlayerPrefArrayBool(IPlayerPreferenceArrayBool pp, int length, bool default_)
		{
			this.pp = pp;
			this.len = length;
			this.default_ = default_;
		}

		/// <summary>
		/// Count as 4 bytes, then one byte per flag.
		/// </summary>
		public void fill(byte[] datas, int index)
		{
			CloudUtils.FillInt(len, datas, index);
			index += 4;
			for (int i = 0; i < len; i++)
				datas[index++] = (pp[i]) ? (byte)1 : (byte)0;
		}

		public int length()
		{
			// For example, `len` 10 gives 14 bytes.
			return 4 + len;
		}

		public void OverrideData(byte[] b, int index, int size)
		{
			int length = BitConverter.ToInt32(b, index);
			index += 4;
			int readCount = Mathf.Min(len, length);
			for (int i = 0; i < readCount; i++)
			{
				// Only a byte equal to 1 reads as true.
				pp[i] = (b[index] == (byte)1);
				index ++;
			}

			for (int i = readCount; i < len; i++)
				pp[i] = default_;
		}
	}

	public class OverridablePlayerPrefArray2DBool : CloudUtils.DataFiller, OverridableData
	{
		private IPlayerPreferenceArray2DBool pp;
		private int dim1;
		private int dim2;
		private bool default_;
		public OverridablePlayerPrefArray2DBool(IPlayerPreferenceArray2DBool pp, int dim1, int dim2, bool default_)
		{
			this.pp = pp;
			this.dim1 = dim1;
			this.dim2 = dim2;
			this.default_ = default_;
		}

		/// <summary>
		/// Two 4-byte dimensions, then one byte per cell in row-major order.
		/// </summary>
		public void fill(byte[] datas, int index)
		{
			CloudUtils.FillInt(dim1, datas, index); index+=4;
			CloudUtils.FillInt(dim2, datas, index); index+=4;
			for (int i1 = 0; i1 < dim1; i1++)
				for (int i2 = 0; i2 < dim2; i2++)
					datas[index++] = (pp[i1,i2]) ? (byte)1 : (byte)0;
		}

		public int length()
		{
			// The 8-byte header plus one byte per cell.
			return 8 + dim1*dim2;
		}

		public void OverrideData(byte[] b, int index, int size)
		{
			int l1 = BitConverter.ToInt32(b, index); index+=4;
			int l2 = BitConverter.ToInt32(b, index); index+=4;
			for (int i1 = 0; i1 < l1; i1++)
				for (int i2 = 0; i2 < l2; i2++)
			{
				pp[i1,i2] = (b[index] == (byte)1);
				index++;
			}

			// Cells outside the stored `l1`×`l2` rectangle fall back to `default_`.
			for (int i1 = 0; i1 < dim1; i1++)
				for (int i2 = 0; i2 < dim2; i2++)
					if (i1 >= l1 || i2 >= l2)
						pp[i1,i2] = default_;
		}
	}

	public class OverridablePlayerPrefArray3DBool : CloudUtils.DataFiller, OverridableData
	{
		private IPlayerPreferenceArray3DBool pp;
		private int dim1;
		private int dim2;
		private int dim3;
		private bool default_;
		public OverridablePlayerPrefArray3DBool(IPlayerPreferenceArray3DBool pp, int dim1, int dim2, int dim3, bool default_)
		{
			this.pp = pp;
			this.dim1 = dim1;
			this.dim2 = dim2;
			this.dim3 = dim3;
			this.default_ = default_;
		}

		/// <summary>
		/// Three 4-byte dimensions, then one byte per cell with `i3` varying fastest.
		/// </summary>
		public void fill(byte[] datas, int index)
		{
			CloudUtils.FillInt(dim1, datas, index); index+=4;
			CloudUtils.FillInt(dim2, datas, index); index+=4;
			CloudUtils.FillInt(dim3, datas, index); index+=4;
			for (int i1 = 0; i1 < dim1; i1++)
				for (int i2 = 0; i2 < dim2; i2++)
					for (int i3 = 0; i3 < dim3; i3++)
						datas[index++] = (pp[i1,i2,i3]) ? (byte)1 : (byte)0;
		}

		public int length()
		{
			// For example, 2×3×4 gives 12 + 24 = 36 bytes.
			return 12 + dim1*dim2*dim3;
		}

		public void OverrideData(byte[] b, int index, int size)
		{
			int l1 = BitConverter.ToInt32(b, index); index+=4;
			int l2 = BitConverter.ToInt32(b, index); index+=4;
			int l3 = BitConverter.ToInt32(b, index); index+=4;
			for (int i1 = 0; i1 < l1; i1++)
				for (int i2 = 0; i2 < l2; i2++)
					for (int i3 = 0; i3 < l3; i3++)
			{
				pp[i1,i2,i3] = (b[index] == (byte)1);
				index++;
			}

			// Cells outside the stored `l1`×`l2`×`l3` box fall back to `default_`.
			for (int i1 = 0; i1 < dim1; i1++)
				for (int i2 = 0; i2 < dim2; i2++)
					for (int i3 = 0; i3 < dim3; i3++)
						if (i1 >= l1 || i2 >= l2 || i3 >= l3)
							pp[i1,i2,i3] = default_;
		}
	}

	[System.Serializable]
	public class PlayerPreferenceDateTimeData : CloudUtils.DataFiller, Data
	{
		public enum resolver
		{
			resolveLarger,
			resolveSmaller
		}

		public ScriptFieldPlayerPreferenceDateTime pref;
		public resolver solve;

		public int length()
		{
			return 8;
		}

		public void fill(byte[] b, int index)
		{
			// `ToBinary` packs the ticks and the `DateTimeKind` into one `Int64`, and `FromBinary`
			// in `sync` reverses it.
			byte[] tmp = BitConverter.GetBytes(pref.f.val.ToBinary());
			foreach (byte c in tmp)
				b[index++] = c;
		}

		public void sync(byte[] b, int index, int length, DataVersion exVersion)
		{
			DateTime val = DateTime.FromBinary(BitConverter.ToInt64(b, index));
			switch (solve)
			{
				case resolver.resolveLarger:
					// On a tie the local value is kept. Otherwise the later of the two dates wins,
					// or the earlier one under `resolveSmaller`.
					pref.f.val = (DateTime.Compare(pref.f.val, val) >= 0) ? pref.f.val : val;
					break;

				case resolver.resolveSmaller:
					pref.f.val = (DateTime.Compare(pref.f.val, val) >= 0) ? val : pref.f.val;
					break;
			}
		}

		public void register_onchange(Action onchg)
		{
			pref.f.addOnChange(onchg);
		}
	}

	[System.Serializable]
	public class PlayerPreferenceArrayDateTime : CloudUtils.DataFiller, Data
	{
		public enum resolver
		{
			resolveLarger,
			resolveSmaller
		}
		
		public ScriptFieldPlayerPreferenceArrayDateTime pref;
		public resolver solve;
		public int size;
		
		public int length ()
		{
			// A 4-byte count plus 8 bytes per date; for example, `size` 3 gives 28 bytes.
			return 8 * size + 4;
		}
		
		public void fill (byte[] b, int index)
		{
			byte[] tmp;

			tmp = BitConverter.GetBytes(size);
			foreach (byte c in tmp)
				b [index++] = c;
		
			for (int i=0; i<size; i++)
				{
					tmp = BitConverter.GetBytes (pref.f [i].ToBinary ());
					foreach (byte c in tmp)
						b [index++] = c;
				}
		}
		
		public void sync (byte[] b, int index, int l, DataVersion exVersion)
		{
			
			// Only the first min(`size`, stored count) dates are merged. Local slots beyond the
			// stored count keep their values, and extra stored dates are not read.
			int newsize = Mathf.Min (size, BitConverter.ToInt32 (b, index));
			index += 4;

			for (int i=0; i<newsize; i++) {
				DateTime val = DateTime.FromBinary (BitConverter.ToInt64 (b, index));
				index += 8;
				switch (solve) {
				case resolver.resolveLarger:
					pref.f [i] = (DateTime.Compare (pref.f [i], val) >= 0) ? pref.f [i] : val;
					break;
				case resolver.resolveSmaller:
					pref.f [i] = (DateTime.Compare (pref.f [i], val) >= 0) ? val : pref.f [i];
					break;
				}
			}
		}
		
		public void register_onchange (Action onchg)
		{
			pref.f.addOnChange (onchg);
		}
	}

	[System.Serializable]
	public class PlayerPreferenceArrayInt : CloudUtils.DataFiller, Data
	{
		public enum resolver
		{
			resolveLarger,
			resolveSmaller
		}

		public ScriptFieldPlayerPreferenceArrayInt pref;
		public resolver solve;
		public int size;

		public int length()
		{
			// A 4-byte count plus 4 bytes per cell.
			return 4 * size + 4;
		}

		public void fill(byte[] b, int index)
		{
			byte[] tmp;

			tmp = BitConverter.GetBytes(size);
			foreach (byte c in tmp)
					b[index++] = c;

			for (int i = 0; i < size; i++)
			{
				tmp = BitConverter.GetBytes(pref.f[i]);
				foreach (byte c in tmp)
					b[index++] = c;
			}
		}

		public void sync(byte[] b, int index, int l, DataVersion exVersion)
		{

			// The stored count is clamped to `size`. Since the cells are read in order from the
			// start, the unread tail needs no skipping.
			int newsize = Mathf.Min(size, BitConverter.ToInt32(b, index));
			index += 4;

			for (int i = 0; i < newsize; i++)
			{
				int val = BitConverter.ToInt32(b, index);
				index += 4;
				switch (solve)
				{
					case resolver.resolveLarger:
						pref.f[i] = Mathf.Max(pref.f[i], val);
						break;
					case resolver.resolveSmaller:
						pref.f[i] = Mathf.Min(pref.f[i], val);
						break;
				}
			}
		}

		public void register_onchange(Action onchg)
		{
			pref.f.addOnChange(onchg);
		}
	}

	[System.Serializable]
	public class PlayerPreferenceArrayBool : CloudUtils.DataFiller, Data
	{
		public enum resolver
		{
			resolveOr,
			resolveAnd
		}
		
		public ScriptFieldPlayerPreferenceArrayBool pref;
		public resolver solve;
		public int size;

		public int length ()
		{
			return size+4;
		}
		
		public void fill (byte[] b, int index)
		{
			byte[] tmp;

			tmp = BitConverter.GetBytes(size);
			foreach (byte c in tmp)
				b [index++] = c;
			
			for (int i=0; i<size; i++)
				b [index + i] = (pref.f [i]) ? (byte)1 : (byte)0;
		}
		
		public void sync (byte[] data, int index, int length, DataVersion exVersion)
		{
			int newsize = Mathf.Min(size, BitConverter.ToInt32(data, index));
			index += 4;

			for (int i=0; i<newsize; i++) {
				// `index` advances once per flag read.
				bool val = (data [index++] == (byte)1);
				switch (solve) {
				case resolver.resolveAnd:
					// AND merge: a false cell stays false, and a true cell takes the remote value.
					// The next line is the OR merge, where a true cell stays true and a false cell
					// takes the remote value.
					pref.f [i] = (!pref.f [i]) ? false : val;
					break;
				case resolver.resolveOr:
					pref.f [i] = (pref.f [i]) ? true : val;
					break;
				}
			}
		}
		
		public void register_onchange (Action onchg)
		{
			pref.f.addOnChange (onchg);
		}
	}

	[System.Serializable]
	public class PlayerPreferenceArray2DInt : CloudUtils.DataFiller, Data
	{
		public enum resolver
		{
			resolveLarger,
			resolveSmaller
		}
		
		public ScriptFieldPlayerPreferenceArray2DInt pref;
		public resolver solve;
		public int sizeX;
		public int sizeY;
		
		public int length ()
		{
			// The two 4-byte dimensions plus 4 bytes per cell; for example, 3×4 gives 56 bytes.
			return 4 * sizeX * sizeY + 8;
		}
		
		public void fill (byte[] b, int index)
		{
			byte[] tmp = BitConverter.GetBytes(sizeX);
			foreach (byte c in tmp)
				b[index++] = c;

			tmp = BitConverter.GetBytes(sizeY);
			foreach (byte c in tmp)
				b[index++] = c;

			// Cells are written row by row, `i` varying fastest, and `sync` relies on this for its
			// offset arithmetic.
			for (int a = 0; a < sizeX; a++)
				for (int i = 0; i < sizeY; i++)
				{
					tmp = BitConverter.GetBytes(pref.f[a, i]);
					foreach (byte c in tmp)
							b[index++] = c;
				}
		}
		
		public void sync (byte[] b, int index, int l, DataVersion exVersion)
		{
			// Each dimension is clamped to the local one; cells are read at the stored row width.
			int newX = Mathf.Min(sizeX, BitConverter.ToInt32(b, index));
			index += 4;
			int storedY = BitConverter.ToInt32(b, index);
			int newY = Mathf.Min(sizeY, storedY);
			index += 4;
			
			for (int a = 0; a < newX; a++)
				for (int i = 0; i < newY; i++)
				{
					// For example, stored 3×5 against local 2×4 gives `newX` 2 and `newY` 4, and
					// cell (1,2) is read at `index + 4*(1*5+2)` = `index + 28`.
					int val = BitConverter.ToInt32(b, index + 4 * (a * storedY + i));
					switch (solve)
					{
						case resolver.resolveLarger:
							pref.f[a, i] = Mathf.Max(pref.f[a, i], val);
							break;
						case resolver.resolveSmaller:
							pref.f[a, i] = Mathf.Min(pref.f[a, i], val);
							break;
					}
				}
		}
		
		public void register_onchange (Action onchg)
		{
			pref.f.addOnChange (onchg);
		}
	}

	[System.Serializable]
	public class PlayerPreferenceArray2DBool : CloudUtils.DataFiller, Data
	{
		public enum resolver
		{
			resolveOr,
			resolveAnd
		}
		
		public ScriptFieldPlayerPreferenceArray2DBool pref;
		public resolver solve;

		public int sizeX;
		public int sizeY;

		public int length ()
		{
			// The 8-byte header plus one byte per cell.
			return sizeX * sizeY + 8;
		}
		
		public void fill (byte[] b, int index)
		{
			byte[] tmp = BitConverter.GetBytes(sizeX);
			foreach (byte c in tmp)
				b[index++] = c;
			
			tmp = BitConverter.GetBytes(sizeY);
			foreach (byte c in tmp)
				b[index++] = c;

			for (int a=0; a<sizeX; a++)
				for (int i=0; i<sizeY; i++)
					b [index++] = (pref.f [a, i]) ? (byte)1 : (byte)0;
		}
		
		public void sync (byte[] b, int index, int l, DataVersion exVersion)
		{
			int newX = Mathf.Min(sizeX, BitConverter.ToInt32(b, index));
			index += 4;
			int storedY = BitConverter.ToInt32(b, index);
			int newY = Mathf.Min(sizeY, storedY);
			index += 4;

			for (int a=0; a<newX; a++)
				for (int i=0; i<newY; i++)
				{
					// The stored row width `storedY` sets the stride, so a row shorter locally
					// still reads the right cells. Stored 2×6 against local 2×4 reads cell (1,3)
					// at `index + 9`.
					bool val = (b [index + a * storedY + i] == (byte)1);
					switch (solve) {
					case resolver.resolveAnd:
						pref.f [a,i] = (!pref.f [a,i]) ? false : val;
						break;
					case resolver.resolveOr:
						pref.f [a,i] = (pref.f [a,i]) ? true : val;
						break;
					}
				}
		}
		
		public void register_onchange (Action onchg)
		{
			pref.f.addOnChange (onchg);
		}
	}

	[System.Serializable]
	public abstract class DataBag : DataBehaviour
	{
		public abstract Dictionary<string, OverridableData> datas
		{
			get;
		}

		/// <summary>
		/// Decides whether the incoming bag replaces local values. A true result overwrites every
		/// sub-entry whose key appears in both; false leaves everything untouched.
		/// </summary>
		public abstract bool OverrideValues(byte[] data, Dictionary<string, int> offsets, Dictionary<string, int> lengths);

		public override void fill (byte[] data, int start)
		{
			// The nested blob is built without zip compression or debug logging, and its size must
			// match what `length` reports for the same `datas`.
			byte[] bagBytes = CloudUtils.GetData<OverridableData>(false, false, datas);
			Array.Copy(bagBytes, 0, data, start, bagBytes.Length);
		}

		public override int length ()
		{
			return CloudUtils.dataLength<OverridableData>(datas);
		}

		public override void sync (byte[] data, int start, int size, DataVersion exVersion)
		{
			// The entry's slice is copied out so `CloudUtils.SetData` sees a standalone blob with
			// offsets starting at 0.
			byte[] bagBytes = new byte[size];
			Array.Copy(data, start, bagBytes, 0, size);
			CloudUtils.SetData(false, bagBytes, false, (byte[] unzipped, Dictionary<string, int> offsets, Dictionary<string, int> lengths) =>
			{
				if (OverrideValues(unzipped, offsets, lengths))
				{					
					foreach (KeyValuePair<string, int> o in offsets)
					{
						// Stored keys with no local sub-entry are skipped, and local sub-entries
						// missing from the blob keep their values.
						if (datas.ContainsKey(o.Key))
						{
							datas[o.Key].OverrideData(unzipped, o.Value, lengths[o.Key]);
						}
					}
				}
			});
		}
	}

	[System.Serializable]
	public class DataVersion : CloudUtils.DataFiller, Data
	{
		public int version_cloud = 1;
		public int version_app = 0;
		/// <summary>
		/// Only a mutable instance accepts incoming values. The component's own `version` keeps its
		/// settings when its key is merged, while the temporary instance in the `data` setter is
		/// made mutable to capture the remote header.
		/// </summary>
		public bool mutable = false;

		public int length()
		{
			// Two 4-byte ints: `version_cloud`, then `version_app`.
			return 8;
		}

		public void fill(byte[] data, int start)
		{
			byte[] t = BitConverter.GetBytes(version_cloud);
			foreach (byte b in t)
				data[start++] = b;

			t = BitConverter.GetBytes(version_app);
			foreach (byte b in t)
				data[start++] = b;
		}

		/// <summary>
		/// `exVersion` is not read here, so the `data` setter passes null when decoding the header.
		/// </summary>
		public void sync(byte[] data, int start, int length, DataVersion exVersion)
		{
			if (mutable)
			{
				version_cloud = BitConverter.ToInt32(data, start);
				version_app = BitConverter.ToInt32(data, start + 4);
			}
		}

		public void register_onchange(Action onchange)
		{
		}
	}

	[HideInInspector]
	public static string const_version = "Version";
	/// <summary>
	/// Starts with an empty delegate, so it can be raised without a null check after each merge.
	/// </summary>
	public event Action OnSynchronized = delegate {  };

	public List<PlayerPreferenceBoolData> preferencesBool;
	public List<PlayerPreferenceIntData> preferencesInt;
	public List<PlayerPreferenceFloatData> preferencesFloat;
	public List<PlayerPreferenceArrayDateTime> preferenceArrayDateTime;
	public List<PlayerPreferenceTransactionData> preferencesTransactions;
	public List<PlayerPreferenceDateTimeData> preferencesDateTime;
	public List<PlayerPreferenceArrayInt> preferenceArrayInt;
	public List<PlayerPreferenceArrayBool> preferenceArrayBool;
	public List<PlayerPreferenceArray2DInt> preferenceArray2DInt;
	public List<PlayerPreferenceArray2DBool> preferenceArray2DBool;
	public List<DataBehaviour> dataBehaviour;
	public List<DataProvider> dataProviders;
	public DataVersion version = new DataVersion();

	[HideInInspector]
	public Dictionary<string, Data> datas = new Dictionary<string, Data>();

	/// <summary>
	/// Rebuilds the key-to-entry map from the serialized lists. Keys are a type prefix plus the
	/// preference's `smallName`, and `Dictionary.Add` throws on a duplicate, so two entries of one
	/// kind must not share a name.
	/// </summary>
	public void BuildDatas()
	{
		datas = new Dictionary<string, Data>();

		datas.Add(const_version, version);

		foreach (DataBehaviour behaviour in dataBehaviour)
		{
			datas.Add("DataBehaviour/" + behaviour.gameObject.name, behaviour);
		}

		foreach (DataProvider s in dataProviders)
		{
			datas.Add("DataProvider/" + s.smallName, s.f);
		}

		foreach (PlayerPreferenceBoolData o in preferencesBool)
		{
			datas.Add("PlayerPreferenceBoolData/" + o.pref.smallName, o);
		}

		foreach (PlayerPreferenceIntData o in preferencesInt)
		{
			datas.Add("PlayerPreferenceIntData/" + o.pref.smallName, o);
		}

		foreach (PlayerPreferenceFloatData o in preferencesFloat)
		{
			datas.Add("PlayerPreferenceFloatData/" + o.pref.smallName, o);
		}

		foreach (PlayerPreferenceTransactionData o in preferencesTransactions)
		{
			datas.Add("PlayerPreferenceTransactionData/" + o.pref.smallName, o);
		}

		foreach (PlayerPreferenceDateTimeData o in preferencesDateTime)
		{
			datas.Add("PlayerPreferenceDateTimeData/" + o.pref.smallName, o);
		}

		foreach (PlayerPreferenceArrayInt o in preferenceArrayInt)
		{
			datas.Add("PlayerPreferenceArrayInt/" + o.pref.smallName, o);
		}

		foreach (PlayerPreferenceArrayBool o in preferenceArrayBool)
		{
			datas.Add("PlayerPreferenceArrayBool/" + o.pref.smallName, o);
		}

		foreach (PlayerPreferenceArrayDateTime o in preferenceArrayDateTime)
		{
			datas.Add("PlayerPreferenceArrayDateTime/" + o.pref.smallName, o);
		}

		foreach (PlayerPreferenceArray2DInt o in preferenceArray2DInt)
		{
			datas.Add("PlayerPreferenceArray2DInt/" + o.pref.smallName, o);
		}

		foreach (PlayerPreferenceArray2DBool o in preferenceArray2DBool)
		{
			datas.Add("PlayerPreferenceArray2DBool/" + o.pref.smallName, o);
		}
	}

	/// <summary>
	/// Lazy singleton lookup: caches the first `Cloud` found in the scene.
	/// </summary>
	public static Cloud I
	{
		get
		{
			if (instance == null)
				instance = (Cloud)FindObjectOfType(typeof(Cloud));
			return instance;
		}
	}
	
	static Cloud instance;
	
	void Awake()
	{
		// During play, only the cached instance survives; any other `Cloud` component destroys
		// itself. Only a root object is kept across scene loads.
		if (Application.isPlaying)
		{
			if (I != this)
			{
				Destroy(this);
				return;
			} else
			{
				Cloud.instance = this;
			}
			
			if (!transform.parent)
				DontDestroyOnLoad(this);
		}
	}
	
	bool isSignedIn = false;
	float lastChange = 0;
	float lastCheck = 0;

	void Start()
	{
		if (Application.isPlaying)
		{
			// On Amazon builds the map is never built and no change handlers are registered, so
			// nothing marks data for upload.
			if (AndroidPlugin.Core.IsAmazon())
				return;

			BuildDatas();

			foreach (KeyValuePair<string, Data> o in datas)
			{
				if (debug)
					Debug.Log("key : "+o.Key);
				// Every entry's change callback points at `datachanged`, which lets `LateUpdate`
				// time the upload.
				o.Value.register_onchange(datachanged);
			}
		}
	}

	/// <summary>
	/// Assigning here merges the blob into local preferences through the `data` setter.
	/// </summary>
	public void DataCloud(byte[] v)
	{
		data = v;
	}

	/// <summary>
	/// Marks data dirty and restarts the ten-second quiet period checked in `LateUpdate`.
	/// </summary>
	void datachanged()
	{
		cloudToSend = true;
		lastChange = Time.time;
	}

	void LateUpdate()
	{
		// Runs every frame once ten seconds have passed since the last change; `onCloudFinish`
		// returns at once unless data is dirty.
		if (Time.time - lastChange > 10)
			onCloudFinish();
	
		// Sign-in status is polled at most every two seconds.
		if (Time.time - lastCheck < 2)
			return;

		if (AndroidPlugin.Core.IsAmazon())
			return;
		
		lastCheck = Time.time;
		bool nIsSignedIn = AndroidPlugin.GameServices.isSignedIn();

		if (isSignedIn != nIsSignedIn)
		{
			isSignedIn = nIsSignedIn;
			
			// Only a change from signed-out to signed-in requests a load of state key 0.
			if (isSignedIn == true)
			{
				AndroidPlugin.GameServices.AppState.load(0);
			}
		} 
	}

	public bool debug = false;
	public bool zipCompression = false;

	public int dataLength
	{
		get
		{
			// Sums the entry lengths in `datas`, so it reflects the map as last built by
			// `BuildDatas`.
			return CloudUtils.dataLength<Data>(datas);
		}
	}

	public byte[] data
	{
		get
		{
			// Serializes every entry in `datas`, zipped when `zipCompression` is set; each read
			// builds a fresh array.
			return CloudUtils.GetData<Data>(zipCompression, debug, datas);
		}
		set
		{
			CloudUtils.SetData(zipCompression, value, debug, (byte[] unzipedvalue, Dictionary<string, int> offsets, Dictionary<string, int> lengths) =>
			{
				if (debug)
					Debug.Log("pairs =" + datas);

				DataVersion exVersion = new DataVersion();
				exVersion.mutable = true;
				// The incoming header is decoded first so that entries such as transactions know
				// the blob's `version_cloud`. The blob must carry a `Version` key, because the
				// dictionary indexer throws if it is missing.
				exVersion.sync(unzipedvalue, offsets[const_version], lengths[const_version], null);

				// Only keys present in both the blob and `datas` are merged. Local entries absent
				// from the blob keep their values, and unknown stored keys are only logged.
				foreach (KeyValuePair<string, int> o in offsets)
				{
					if (datas.ContainsKey(o.Key))
					{
						datas[o.Key].sync(unzipedvalue, o.Value, lengths[o.Key], exVersion);
						if (debug)
							Debug.Log("resolve : "+o.Key);
					} else
					{
						if (debug)
							Debug.Log("key not found : "+o.Key);
					}
				}

				// Raised after the merge loop; the merged values are already in the preferences at
				// this point.
				OnSynchronized();
			});
		}
	}
	
	private bool samedata(byte[] a, byte[] b)
	{
		// Byte-for-byte comparison; arrays of different length are never equal.
		if (a.Length != b.Length)
			return false;

		for (int i=0; i<a.Length; i++)
			if (a[i]!=b[i])
				return false;

		return true;
	}
	
	public void RemoveCloudData()
	{
		if (AndroidPlugin.Core.IsAmazon())
				return;
		
		// Writes a zero-length blob to state key 0.
		byte[] emptyCloudData = new byte[0];
		AndroidPlugin.GameServices.AppState.updateImmediate(0, emptyCloudData);
	}

	bool cloudToSend = false;

	byte[] exData;
	public void onCloudFinish()
	{
		if (cloudToSend)
		{
			if (debug)
				Debug.Log("SEND");
			// The blob is built before the dirty flag is cleared, so a change made during
			// serialization sets the flag again for the next pass.
			byte[] blob = data;
			cloudToSend = false;

			// If the bytes match the last upload, nothing is sent.
			if (exData != null)
				if (samedata(blob, exData))
					return;

			// The blob is recorded as sent even on Amazon, where the upload below is skipped.
			exData = blob;
		
			if (AndroidPlugin.Core.IsAmazon())
				return;

			AndroidPlugin.GameServices.AppState.updateImmediate(0, blob);
		}
	}
	
	public void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData)
	{
		if (debug)
			Debug.Log("GameServices_onStateConflict("+
            stateKey + ", " +
            resolvedVersion + ", ..., ...)");
		
		// The server copy is merged into local values first. Reading `data` afterwards
		// re-serializes the merged state, and that merged blob is what is passed to `resolve`.
		data = serverData;
		
		AndroidPlugin.GameServices.AppState.resolve(stateKey, resolvedVersion, data);
	}

	public void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data)
	{
		// A null payload is only logged and leaves local values unchanged.
		if (data == null)
		{
			if (debug)
				Debug.Log("GameServices_onStateLoaded("+
	                statusCode +
	                ", " + stateKey +
	                ", NULL)");
		} else
		{
			
			if (debug)
				Debug.Log("GameServices_onStateLoaded("+
                statusCode +
                ", " + stateKey +
                ", ..."+data+")");
			
			// `this.` is needed because the parameter shadows the property; the assignment merges
			// the loaded blob.
			this.data = data;
		}
	}
	
	/// <summary>
	/// Entries that merge an incoming byte range with their local value, using the remote blob's
	/// version header.
	/// </summary>
	public interface Data : CloudUtils.DataFiller
	{
		void sync(byte[] data, int start, int size, DataVersion exVersion);
		void register_onchange(Action onchange);
	}

	/// <summary>
	/// Entries that overwrite their local value from a byte range; `DataBag` uses these instead of
	/// merging.
	/// </summary>
	public interface OverridableData : CloudUtils.DataFiller
	{
		void OverrideData(byte[] data, int start, int size);
	}
}
