/*
 * Keeps lists of module settings; each ModSettings owns eight KeySettings, all created with
 * Condition set to true.
 */
using System.Collections.Generic;

namespace CommClassLib.ValbelorComponents
{
	/// <summary>
	/// Summary description for DevSettings.
	/// </summary>
	public class  DevSettings
	{

		public class KeySettings
		{
			public bool Condition;

			public KeySettings()
			{
				Condition = true;
			}
		};

		public class ModSettings
		{
			public int Position;
			public int Number;
			/// <summary>
			/// Fixed at eight entries, all filled by the constructor, so none is null after
			/// construction.
			/// </summary>
			public KeySettings[] Keys = new KeySettings[8];

			public ModSettings()
			{
				for (int i = 0; i < Keys.Length; i ++)
				{
					Keys[i] = new KeySettings();
				}
			}

		}

		public class RelSettings 
		{

			public RelSettings()
			{}
		}

		public class RelModSettings
		{


			public RelModSettings()
			{}
		}



		public List<ModSettings> ModSettings_Lst;
		public List<RelModSettings> RelModSettings_Lst;

		/// <summary>
		/// Both lists start empty.
		/// </summary>
		public DevSettings()
		{
			this.ModSettings_Lst = new List<ModSettings>();
			this.RelModSettings_Lst = new List<RelModSettings>();
		}



		public void AddModule(int num, int pos, byte[] arr_keys)
		{

		}


	}
}
