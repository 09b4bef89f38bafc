using CommClassLib.Utils;
using CommClassLib.Utils.Observable;
using System;

namespace CommClassLib.Device
{
	/// <summary>
	/// Маска коммутации
	/// LgRoutingInput -> LgRoutingMask -> LgRoutingKey
	/// </summary>
	public class LgRoutingMask
	{
		/// <summary>
		/// A mask holds one byte of key bits for one output range (Set) belonging to one parent
		/// input.
		/// </summary>
		private LgRoutingInput _ParentInput;
		private int _Num;
		private LgRoutingOut _Set;
		private byte _Value;
		private bool _Inverse;
		public ObservableList<LgRoutingKey> Keys;

		#region ParentInput

		/// <summary>
		/// Родительский вход, определяет набор байт для сета в конструкции данных выхода.
		/// </summary>
		public LgRoutingInput ParentInput 
		{
			get { return _ParentInput; }
			set
			{
				// Same pattern as LgRoutingInput.ParentSet: the guard stops recursion while the
				// old and new Masks lists are updated.
				var o = _ParentInput;
				var n = value;
				if (o != n)
				{
					_ParentInput = value;
					OnParentInputChanged(o, n);
				}
			}
		}

		/// <summary>
		/// Событие изменения родительского входа.
		/// </summary>
		public event ChangedEventHandler<LgRoutingInput> ParentInputChanged;

		/// <summary>
		/// Обработка изменения родительского входа
		/// </summary>
		/// <param name="o">Старое значения родительского входа</param>
		/// <param name="n">Новое значение родительского входа</param>
		private void OnParentInputChanged(LgRoutingInput o, LgRoutingInput n)
		{
			// Вызовем установку обратной ссылки для Remove
			if (o != null) 
			{
				// The Contains checks keep the mask at most once in an input's Masks list.
				if (o.Masks.Contains(this) == true)
					o.Masks.Remove(this);
			}
			// Вызовем установку обратной ссылки для Add
			if (n != null) 
			{
				if (n.Masks.Contains(this) == false)
					n.Masks.Add(this);
			}

			var ea = new ChangedEventArgs<LgRoutingInput>(o, n);

			if (ParentInputChanged != null)
				ParentInputChanged(this, ea);
		}

		#endregion

		#region Num

		/// <summary>
		/// Номер. Фактически номер сета в пределах группы.
		/// Диапазон: 1..4
		/// </summary>
		public int Num
		{
			get { return _Num; }
			set
			{
				var o = _Num;
				var n = value;
				if (o != n)
				{
					_Num = value;
					OnNumChanged(o, n);
				}
			}
		}

		/// <summary>
		/// Событие изменения номера.
		/// </summary>
		public event ChangedEventHandler<int> NumChanged;

		/// <summary>
		/// Обработка изменения номера
		/// </summary>
		/// <param name="o">Старое значения номера</param>
		/// <param name="n">Новое значение номера</param>
		private void OnNumChanged(int o, int n)
		{
			var ea = new ChangedEventArgs<int>(o, n);      
			if (NumChanged != null)
				NumChanged(this, ea);
		}

		#endregion

		#region Set

		/// <summary>
		/// Выход
		/// </summary>
		public LgRoutingOut Set 
		{
			get { return _Set; }
			set
			{
				var o = _Set;
				var n = value;
				if (o != n)
				{
					_Set = value;
					OnSetChanged(o, n);
				}
			}
		}

		/// <summary>
		/// Событие изменения выхода
		/// </summary>
		public event ChangedEventHandler<LgRoutingOut> SetChanged;

		/// <summary>
		/// Обработка изменения выхода
		/// </summary>
		/// <param name="o">Старый параметр</param>
		/// <param name="n">Новый параметр</param>
		private void OnSetChanged(LgRoutingOut o, LgRoutingOut n)
		{
			var ea = new ChangedEventArgs<LgRoutingOut>(o, n);
			if (SetChanged != null)
				SetChanged(this, ea);
		}

		#endregion

		#region Value

		/// <summary>
		/// Битовая маска клавиш
		/// </summary>
		public byte Value 
		{
			get { return _Value; }
			set
			{
				var o = _Value;
				var n = value;
				if (o != n)
				{
					_Value = value;
					OnValueChanged(o, n);
				}
			}
		}

		/// <summary>
		/// Событие изменения бит клавиш
		/// </summary>
		public event ChangedEventHandler<byte> ValueChanged;

		/// <summary>
		/// Обработка изменения бит клавиш
		/// </summary>
		/// <param name="o">Старый параметр</param>
		/// <param name="n">Новый параметр</param>
		private void OnValueChanged(byte o, byte n)
		{
			var ea = new ChangedEventArgs<byte>(o, n);
			if (ValueChanged != null)
				ValueChanged(this, ea);
		}

		#endregion

		/// <summary>
		/// Проверяет бит в битовой маске клавиш
		/// </summary>
		/// <param name="num">Номер бита. Диапазон:0..7</param>
		/// <returns>Значение бита</returns>
		public bool CheckValue(int num)
		{
			// num must be 0..7 for a byte mask; with larger values the bit lies outside the byte
			// and the result is always false.
			return (this.Value & (1 << num)) != 0;                
		}

		/// <summary>
		/// Устанавливает бит в битовой маске клавиш
		/// </summary>
		/// <param name="num">Номер бита. Диапазон:0..7</param>
		public void SetValue(int num, bool v)
		{
			if (v == true)
			{
				// Setting through the Value property raises ValueChanged only when the bit
				// actually changes.
				Value = (byte)(Value | (1 << num));
			}
			else
			{
				// Casting back to byte drops the high bits the inverted int mask carries.
				Value = (byte)(Value & ~(1 << num));
			}
		}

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


		public LgRoutingMask()
		{
			Keys = new ObservableList<LgRoutingKey>();
		}


		/// <summary>
		/// Перевод внутреннего типа в строку.
		/// </summary>
		public override string ToString()
		{
			string res = "";
			// Raw enum values 1..16 label the outputs "Вых"; every other Set value is labelled
			// "ПА".
			var setNum = (int)this.Set;
			var prefx = (setNum >= 1 && setNum <= 16) ? "Вых" : "ПА";
			// Each set bit i becomes output i+1 plus the range offset, e.g. bit 2 in a 17_24 range
			// gives 19.
			for (var i = 0; i < 8; i++)
			{
				if (this.CheckValue(i) == true)
				{
					var num = 1 + i;
					switch (this.Set)
					{
						case LgRoutingOut.DSR_MASK_SET_OUTPUT_9_16:
						case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_9_16:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_9_16:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_9_16:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_9_16:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_9_16:
						case LgRoutingOut.DSR_MASK_SET_TX_HF_1_9_16:
						case LgRoutingOut.DSR_MASK_SET_TX_HF_2_9_16:
						case LgRoutingOut.DSR_MASK_SET_ERM_9_16:
							num += 8;
							break;
						case LgRoutingOut.DSR_MASK_SET_OUTPUT_17_24:
						case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_17_24:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_17_24:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_17_24:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_17_24:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_17_24:
						case LgRoutingOut.DSR_MASK_SET_TX_HF_1_17_24:
						case LgRoutingOut.DSR_MASK_SET_TX_HF_2_17_24:
						case LgRoutingOut.DSR_MASK_SET_ERM_17_24:
							num += 16;
							break;
						case LgRoutingOut.DSR_MASK_SET_OUTPUT_25_32:
						case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_25_32:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_25_32:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_25_32:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_25_32:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_25_32:
						case LgRoutingOut.DSR_MASK_SET_TX_HF_1_25_32:
						case LgRoutingOut.DSR_MASK_SET_TX_HF_2_25_32:
						case LgRoutingOut.DSR_MASK_SET_ERM_25_32:
							num += 24;
							break;
						case LgRoutingOut.DSR_MASK_SET_OUTPUT_33_40:
						case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_33_40:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_33_40:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_33_40:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_33_40:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_33_40:
						case LgRoutingOut.DSR_MASK_SET_TX_HF_1_33_40:
						case LgRoutingOut.DSR_MASK_SET_TX_HF_2_33_40:
						case LgRoutingOut.DSR_MASK_SET_ERM_33_40:
							num += 32;
							break;
						case LgRoutingOut.DSR_MASK_SET_OUTPUT_41_48:
						case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_41_48:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_41_48:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_41_48:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_41_48:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_41_48:
						case LgRoutingOut.DSR_MASK_SET_TX_HF_1_41_48:
						case LgRoutingOut.DSR_MASK_SET_TX_HF_2_41_48:
						case LgRoutingOut.DSR_MASK_SET_ERM_41_48:
							num += 40;
							break;
						case LgRoutingOut.DSR_MASK_SET_OUTPUT_49_56:
						case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_49_56:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_49_56:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_49_56:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_49_56:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_49_56:
						case LgRoutingOut.DSR_MASK_SET_TX_HF_1_49_56:
						case LgRoutingOut.DSR_MASK_SET_TX_HF_2_49_56:
						case LgRoutingOut.DSR_MASK_SET_ERM_49_56:
							num += 48;
							break;
						case LgRoutingOut.DSR_MASK_SET_OUTPUT_57_64:
						case LgRoutingOut.DSR_MASK_SET_VIRTUAL_OUTPUT_57_64:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_1_57_64:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_1_CH_2_57_64:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_1_57_64:
						case LgRoutingOut.DSR_MASK_SET_TX_DGTL_2_CH_2_57_64:
						case LgRoutingOut.DSR_MASK_SET_TX_HF_1_57_64:
						case LgRoutingOut.DSR_MASK_SET_TX_HF_2_57_64:
						case LgRoutingOut.DSR_MASK_SET_ERM_57_64:
							num += 56;
							break;
						 // Ranges 1_8 and unlisted values keep num at 1..8.
						 default:
							break;
					}
					if (res.Length > 0)
						res += ", ";
					res += prefx + num;
				}
			}
			// With no bits set an empty string is returned.
			return res;
		}
	}
}
