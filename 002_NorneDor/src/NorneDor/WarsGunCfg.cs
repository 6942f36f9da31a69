/*
 * Turns one weapon table row into a WarsGunCfg by reading every column in a fixed order through
 * the cursor i. Text columns are stored exactly as read and numeric ones are converted. Two
 * columns are parsed as enum member names, and two hold integer lists split by GetItemsFromArray.
 * At the end, the final cursor value is compared with the column count to catch extra columns.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

namespace NorneDor
{
	public class WarsGunCfg : BaseCfg
	{
		public string Name;
		public string Desc;
		public int GunType;
		public int NationID;
		public float MaxShootAngle;
		public float Range;
		public float TorpSpeed;
		public int Damage;
		public float DebuffRate;
		public float Reload;
		public float ArmorPiercing;
		public float RotateSpeed;
		public float GunInch;
		public int BarrelCount;
		public float SpreadX;
		public float SpreadY;
		public int Space;
		public int Year;
		public int Weight;
		public float RecoilForce;
		public int Cost;
		public int Sell;
		public int Magazine;
		public List<int> BulletType = new List<int>();
		public List<int> DefaultBulletCount = new List<int>();
		public int Bind;
		public int CostPerBind;
		public int SellPerBind;
		public int WeightPerBind;
		public string BulletModel;
		public string ParticleUse;
		public string SoundUse;
		public int PathType1;
		public int PathType2;
		public float DroppingForce1;
		public float DroppingForce2;
		public string FileName;
		public string ModelName;
		public string IconName;
		public string HitWaterParticleID1;
		public string HitWaterParticleID2;
		public string HitShipParticleID1;
		public string HitShipParticleID2;
		public string HitMountainParticleID1;
		public string HitMountainParticleID2;

		/// <summary>
		/// Row order differs from field order. Reload comes right after TorpSpeed, and Damage,
		/// DebuffRate and ArmorPiercing follow Weight. A new table column must therefore be read at
		/// its position in the row, not next to its field.
		/// </summary>
		public override void string2Item<T>(string path, T item, string[] str)
		{
			bool isWarsGunCfg = item is WarsGunCfg;
			if (!isWarsGunCfg)
			{
				DebugHandler.LogError("错误:传的参数类型不是WarsGunCfg");
			}
			WarsGunCfg itemCfg = item as WarsGunCfg;
			int i = 0;

			itemCfg.ID = Convert.ToInt32(str[i++]);
			itemCfg.Name = str[i++];
			itemCfg.Desc = str[i++];
			// Enum.Parse with ignoreCase true accepts a member name in any letter case, and also a
			// plain number string; an unknown name throws ArgumentException. The member is stored
			// as its int value, so GunType and NationID hold the enum numbers rather than text.
			itemCfg.GunType = (int)Enum.Parse(typeof(GunTypeShortForm), str[i++], true);
			itemCfg.NationID = (int)Enum.Parse(typeof(NationShortForm), str[i++].ToLower(), true);
			itemCfg.MaxShootAngle = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
			itemCfg.Range = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
			itemCfg.TorpSpeed = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
			itemCfg.Reload = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
			itemCfg.RotateSpeed = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
			itemCfg.GunInch = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
			itemCfg.BarrelCount = Convert.ToInt32(str[i++]);
			itemCfg.Year = Convert.ToInt32(str[i++]);
			itemCfg.Weight = Convert.ToInt32(str[i++]);
			itemCfg.Damage = Convert.ToInt32(str[i++]);
			itemCfg.DebuffRate = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
			itemCfg.ArmorPiercing = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
			itemCfg.Space = Convert.ToInt32(str[i++]);
			itemCfg.SpreadX = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
			itemCfg.SpreadY = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
			itemCfg.RecoilForce = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
			itemCfg.Cost = Convert.ToInt32(str[i++]);
			itemCfg.Sell = Convert.ToInt32(str[i++]);
			itemCfg.Magazine = Convert.ToInt32(str[i++]);

			// These two list columns have no "null" case, so every non-empty piece must parse as
			// an int. BulletType and DefaultBulletCount are filled independently, and nothing here
			// checks that their lengths match.
			string[] bulletTypeArgs = GetItemsFromArray(str[i++]);
			for (int j = 0; j < bulletTypeArgs.Length; j++)
			{
				if (!bulletTypeArgs[j].Equals(string.Empty))
				{
					int k = Convert.ToInt32(bulletTypeArgs[j]);
					itemCfg.BulletType.Add(k);
				}
			}

			string[] defaultBulletCountArgs = GetItemsFromArray(str[i++]);
			for (int j = 0; j < defaultBulletCountArgs.Length; j++)
			{
				if (!defaultBulletCountArgs[j].Equals(string.Empty))
				{
					int k = Convert.ToInt32(defaultBulletCountArgs[j]);
					itemCfg.DefaultBulletCount.Add(k);
				}
			}

			itemCfg.Bind = Convert.ToInt32(str[i++]);
			itemCfg.CostPerBind = Convert.ToInt32(str[i++]);
			itemCfg.SellPerBind = Convert.ToInt32(str[i++]);
			itemCfg.WeightPerBind = Convert.ToInt32(str[i++]);
			// These string columns, like the file, model, icon and particle names below, are
			// stored with no trimming or conversion.
			itemCfg.BulletModel = str[i++];
			itemCfg.ParticleUse = str[i++];
			itemCfg.SoundUse = str[i++];
			itemCfg.PathType1 = Convert.ToInt32(str[i++]);
			itemCfg.PathType2 = Convert.ToInt32(str[i++]);
			itemCfg.DroppingForce1 = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
			itemCfg.DroppingForce2 = Convert.ToSingle(str[i++], CultureInfo.InvariantCulture);
			itemCfg.FileName = str[i++];
			itemCfg.ModelName = str[i++];
			itemCfg.IconName = str[i++];
			itemCfg.HitWaterParticleID1 = str[i++];
			itemCfg.HitWaterParticleID2 = str[i++];
			itemCfg.HitShipParticleID1 = str[i++];
			itemCfg.HitShipParticleID2 = str[i++];
			itemCfg.HitMountainParticleID1 = str[i++];
			itemCfg.HitMountainParticleID2 = str[i++];

			// The row has 46 columns, so a correct row leaves i at 46. Extra columns are logged
			// with the path, and a missing column fails earlier with IndexOutOfRangeException.
			if (str.Length != i)
			{
				DebugHandler.LogError(path + "行列结构出错");
			}
		}
	}
}
