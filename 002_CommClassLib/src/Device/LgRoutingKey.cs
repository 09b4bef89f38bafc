using CommClassLib.Utils;


namespace CommClassLib.Device
{
	/// <summary>
	/// Обозначает клавишу путем фиксации группы и номера внутри группы.
	/// </summary>
	public class LgRoutingKey
	{
		/// <summary>
		/// A key is stored as a group plus a number in the group; on the wire both pack into a
		/// single byte.
		/// </summary>
		private LgRoutingKeyGroups _KeyGroup;
		private byte _KeyNum;
		private byte _BitNum;
		private bool _Inverse;
		private bool _Grouped;

		#region KeyGroup

		/// <summary>
		/// Группа клавиш
		/// </summary>
		public LgRoutingKeyGroups KeyGroup 
		{
			get { return _KeyGroup; }
			set
			{
				var o = _KeyGroup;
				var n = value;
				if (o != n)
				{
					_KeyGroup = value;
					OnKeyGroupChanged(o, n);
				}
			}
		}

		/// <summary>
		/// Событие изменения группы клавиш
		/// </summary>
		public event ChangedEventHandler<LgRoutingKeyGroups> KeyGroupChanged;

		/// <summary>
		/// Обработка изменения группы клавиш
		/// </summary>
		/// <param name="o">Старый параметр</param>
		/// <param name="n">Новый параметр</param>
		private void OnKeyGroupChanged(LgRoutingKeyGroups o, LgRoutingKeyGroups n)
		{
			var ea = new ChangedEventArgs<LgRoutingKeyGroups>(o, n);
			if (KeyGroupChanged != null)
				KeyGroupChanged(this, ea);
		}

		#endregion

		#region KeyNum

		/// <summary>
		/// Номер клавиши в группе
		/// </summary>
		public byte KeyNum 
		{
			get { return _KeyNum; }
			set
			{
				var o = _KeyNum;
				var n = value;
				if (o != n)
				{
					_KeyNum = value;
					OnKeyNumChanged(o, n);
				}
			}
		}

		/// <summary>
		/// Событие изменения номера клавиши в группе
		/// </summary>
		public event ChangedEventHandler<byte> KeyNumChanged;

		/// <summary>
		/// Обработка изменения номера в группе
		/// </summary>
		/// <param name="o">Старый параметр</param>
		/// <param name="n">Новый параметр</param>
		private void OnKeyNumChanged(byte o, byte n)
		{
			var ea = new ChangedEventArgs<byte>(o, n);
			if (KeyNumChanged != null)
				KeyNumChanged(this, ea);
		}

		#endregion

		#region BitNum

		/// <summary>
		/// Номер бита клавиши - внутренниний
		/// </summary>
		public byte BitNum 
		{
			get { return _BitNum; }
			set
			{
				var o = _BitNum;
				var n = value;
				if (o != n)
				{
					_BitNum = value;
					OnBitNumChanged(o, n);
				}
			}
		}

		/// <summary>
		/// Событие изменения внутреннего номера клавиши
		/// </summary>
		public event ChangedEventHandler<byte> BitNumChanged;

		/// <summary>
		/// Обработка изменения внутреннего номера клавиши
		/// </summary>
		/// <param name="o">Старый параметр</param>
		/// <param name="n">Новый параметр</param>
		private void OnBitNumChanged(byte o, byte n)
		{
			var ea = new ChangedEventArgs<byte>(o, n);
			if (BitNumChanged != null)
				BitNumChanged(this, ea);
		}

		#endregion

		#region Inverse

		/// <summary>
		/// Флаг инверсии
		/// </summary>
		public bool Inverse
		{
			get { return _Inverse; }
			set
			{
				var o = _Inverse;
				var n = value;
				if (o != n)
				{
					_Inverse = value;
					OnInverseChanged(o, n);
				}
			}
		}

		/// <summary>
		/// Событие изменения режима инверсии
		/// </summary>
		public event ChangedEventHandler<bool> InverseChanged;

		/// <summary>
		/// Обработка изменения режима инверсии
		/// </summary>
		/// <param name="o">Старый параметр</param>
		/// <param name="n">Новый параметр</param>
		private void OnInverseChanged(bool o, bool n)
		{
			var ea = new ChangedEventArgs<bool>(o, n);      
			if (InverseChanged != null)
				InverseChanged(this, ea);
		}
		#endregion

		#region Grouped

		/// <summary>
		/// Группировка битов (клавиша==группа)
		/// </summary>
		public bool Grouped
		{
			get { return _Grouped; }
			set
			{
				var o = _Grouped;
				var n = value;
				if (o != n)
				{
					_Grouped = value;
					OnGroupedChanged(o, n);
				}
			}
		}

		/// <summary>
		/// Событие измменения режима группировки
		/// </summary>
		public event ChangedEventHandler<bool> GroupedChanged;

		/// <summary>
		/// Обработка изменения режима группировки
		/// </summary>
		/// <param name="o">Старый параметр</param>
		/// <param name="n">Новый параметр</param>
		private void OnGroupedChanged(bool o, bool n)
		{
			var ea = new ChangedEventArgs<bool>(o, n);
			if (GroupedChanged != null)
				GroupedChanged(this, ea);
		}

		#endregion


		public LgRoutingKey()
		{
		}

		public LgRoutingKey(LgRoutingKeyGroups keyGroup, byte keyNum) : this()
		{
			this.KeyGroup = keyGroup;
			this.KeyNum = keyNum;
		}


		/// <summary>
		/// Packs group and number into the single byte produced by LgRoutingKeyGroupsEx.
		/// </summary>
		public byte GrpNumToByte()
		{
			return LgRoutingKeyGroupsEx.GroupNumToByte(this.KeyGroup, this.KeyNum);
		}

		/// <summary>
		/// The int is truncated to its low byte before decoding.
		/// </summary>
		public void ByteToGrpNum(int b)
		{
			this.ByteToGrpNum((byte)b);
		}
		public void ByteToGrpNum(byte b)
		{
			// Group is set before number, so KeyGroupChanged handlers still see the old KeyNum.
			this.KeyGroup = LgRoutingKeyGroupsEx.ByteToGroup(b);
			this.KeyNum = LgRoutingKeyGroupsEx.ByteToNum(b);
		}


		public override string ToString()
		{
			// The label is SA plus the packed byte in decimal, with the inverse mark appended.
			return "SA" + LgRoutingKeyGroupsEx.GroupNumToByte(this.KeyGroup, this.KeyNum).ToString() 
				+ (this.Inverse == true ? " (Инв.)" : "");
		}
	}
}
