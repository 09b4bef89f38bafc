/*
 * Models one routing input in the set → input → mask tree and keeps two-way links in step.
 * Assigning ParentSet moves this input between the Inputs lists of the old and new sets. It then
 * raises ParentSetChanged, which the constructor routes to Masks_Refill. Masks_Refill resizes
 * Masks to the count the parent routing's Config calls for. Changes to Masks set each mask's
 * ParentInput back to this input. ToString turns Num and the set's In group into a display label.
 */
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;
using System;

namespace CommClassLib.Device
{
	/// <summary>
	/// Входы коммутации системы.
	/// Номер сета и в сете принадлежат конструкции LgRoutingIn совместно.
	/// </summary>
	public class LgRoutingInput
	{
		/// <summary>
		/// Back-reference that OnParentSetChanged keeps matched with the set's Inputs list.
		/// </summary>
		private LgRoutingSet _ParentSet;
		private int _Num;
		/// <summary>
		/// Child masks: there are 4 for In128 and 2 for In256, and Masks_Childs points each one's
		/// ParentInput here.
		/// </summary>
		public ObservableList<LgRoutingMask>	Masks;

		#region ParentSet

		/// <summary>
		/// Родительский сет. Определяет общий набор элементов
		/// </summary>
		public LgRoutingSet ParentSet 
		{
			get { return _ParentSet; }
			set
			{
				var o = _ParentSet;
				var n = value;
				// The equality guard ends the round trip when the set's Inputs handler assigns
				// ParentSet back to the value it already has.
				if (o != n)
				{
					_ParentSet = value;
					OnParentSetChanged(o, n);
				}
			}
		}

		/// <summary>
		/// Событие изменения родительского сета
		/// </summary>
		public event ChangedEventHandler<LgRoutingSet> ParentSetChanged;

		/// <summary>
		/// Обработка изменения родительского сета
		/// </summary>
		/// <param name="o">Старый параметр</param>
		/// <param name="n">Новый параметр</param>
		private void OnParentSetChanged(LgRoutingSet o, LgRoutingSet n)
		{
			// Вызовем установку обратной ссылки для Remove
			if (o != null) 
			{
				// The Contains checks stop duplicates when the change starts from the list side.
				// set.Inputs.Add(input) makes the set's handler assign ParentSet. That call
				// reaches this point, finds the input already present and does not add it again.
				if (o.Inputs.Contains(this) == true)
					o.Inputs.Remove(this);
			}
			// Вызовем установку обратной ссылки для Add
			if (n != null) 
			{
				if (n.Inputs.Contains(this) == false)
					n.Inputs.Add(this);
			}

			// Raised only after both lists reflect the move.
			var ea = new ChangedEventArgs<LgRoutingSet>(o, n);

			if (ParentSetChanged != null)
				ParentSetChanged(this, ea);
		}

		#endregion

		#region Num

		/// <summary>
		/// Внутренный номер.
		/// Диапазон
		/// DMoIn* 1..16
		/// DKK1, DKK2 1..64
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
		/// Событие изменения внутреннего номера
		/// </summary>
		public event ChangedEventHandler<int> NumChanged;

		/// <summary>
		/// Обработка изменения внутреннего номера
		/// </summary>
		/// <param name="o">Старый параметр</param>
		/// <param name="n">Новый параметр</param>
		private void OnNumChanged(int o, int n)
		{
			var ea = new ChangedEventArgs<int>(o, n);
			if (NumChanged != null)
				NumChanged(this, ea);
		}

		#endregion

		/// <summary>
		/// Реакция на изменение родительского сета
		/// Расширить или уменьшить кол-во дочерних входов
		/// </summary>
		public void Masks_Refill(LgRoutingConfig config)
		{
			// q is the target mask count; any config not listed leaves it at 0.
			int q = 0;

			switch (config)
			{
				// Sets = 6
				case LgRoutingConfig.In128:
					q = 4;
					break;
				// Sets = 10
				case LgRoutingConfig.In256:
					q = 2;
					break;
			}

			// None leaves Masks untouched. Every other value, including unlisted ones, fits the
			// list to q, so an unlisted config removes all masks.
			switch (config)
			{
				case LgRoutingConfig.None: break;
				default:
					
					// Добавим недостающие
					for (int i = Masks.Count; i < q; i++)
					{
						var mask = new LgRoutingMask();
						// Numbers follow position: when two masks already exist, the new one gets
						// Num 3.
						mask.Num = Masks.Count + 1; // 1..4
						Masks.Add(mask);
					}
					// Обрежим лишние
					for (int i = Masks.Count - 1; i >= q; i--)
					{
						Masks.RemoveAt(i);
					}
				break;
			}
		}

		/// <summary>
		/// Выполнит перерасчет наборов масок при привязке к наборам
		/// </summary>
		private void Masks_Refill(object sender, ChangedEventArgs<LgRoutingSet> e)
		{
			// With no new set, or a set with no Parent, conf stays None and the masks are left
			// unchanged.
			LgRoutingConfig conf = LgRoutingConfig.None;
			if (e.New != null)
			{
				if (e.New.Parent != null)
					conf = e.New.Parent.Config;
			}
			Masks_Refill(conf);
		}

		/// <summary>
		/// Выполнит установку обратной ссылки на элементы
		/// </summary>
		private void Masks_Childs(object sender, ObservableArgs<int, LgRoutingMask> e)
		{
			// Clears the old mask's link only if it still points here, so a mask already moved to
			// another input keeps its new parent.
			if (e.Old != null)
			{
				if (e.Old.ParentInput == this)
					e.Old.ParentInput = null;
			}
			if (e.New != null)
				e.New.ParentInput = this;
		}


		/// <summary>
		/// The handlers are wired at construction, so linking and resizing apply from the first
		/// ParentSet assignment.
		/// </summary>
		public LgRoutingInput()
		{
			Masks = new ObservableList<LgRoutingMask>();
			Masks.Changed += Masks_Childs;

			ParentSetChanged += Masks_Refill;
		}

		public override string ToString()
		{
			// ParentSet must be non-null here, because its In group chooses the label.
			return ToString(this.Num, this.ParentSet.In);
		}

		/// <summary>
		/// Builds the label as a group prefix followed by the in-group number shifted to the
		/// group's starting offset.
		/// </summary>
		public static string ToString(int num, LgRoutingIn rIn)
		{
			// Groups with no case below keep this prefix and an unshifted number.
			var prefx = "-";

			switch (rIn)
			{
				case LgRoutingIn.DSR_INPUTS_SET_DISCRETE_INPUT_1_16:
					prefx = "ВХ1.Вх";
					break;
				case LgRoutingIn.DSR_INPUTS_SET_DISCRETE_INPUT_17_32:
					prefx = "ВХ2.Вх";
					break;
				case LgRoutingIn.DSR_INPUTS_SET_DISCRETE_INPUT_33_48:
					prefx = "ВХ3.Вх";
					break;
				case LgRoutingIn.DSR_INPUTS_SET_DISCRETE_INPUT_49_64:
					prefx = "ВХ4.Вх";
					break;
				case LgRoutingIn.DSR_INPUTS_SET_VIRTUAL_INPUT_1_16:
				case LgRoutingIn.DSR_INPUTS_SET_VIRTUAL_INPUT_17_32:
				case LgRoutingIn.DSR_INPUTS_SET_VIRTUAL_INPUT_33_48:
				case LgRoutingIn.DSR_INPUTS_SET_VIRTUAL_INPUT_49_64:
					prefx = "ЦКК.Вх";
					break;
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_1_1_16:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_1_17_32:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_1_33_48:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_1_49_64:
					prefx = "ЦКС1.ОК1.Прм";
					break;
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_2_1_16:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_2_17_32:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_2_33_48:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_2_49_64:
					prefx = "ЦКС1.ОК2.Прм";
					break;
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_1_1_16:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_1_17_32:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_1_33_48:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_1_49_64:
					prefx = "ЦКС2.ОК1.Прм";
					break;
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_2_1_16:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_2_17_32:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_2_33_48:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_2_49_64:
					prefx = "ЦКС2.ОК2.Прм";
					break;
				case LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_1_16:
				case LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_17_32:
				case LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_33_48:
				case LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_49_64:
					prefx = "СФС1.Прм";
					break;
				case LgRoutingIn.DSR_INPUTS_SET_RX_HF_2_1_16:
				case LgRoutingIn.DSR_INPUTS_SET_RX_HF_2_17_32:
				case LgRoutingIn.DSR_INPUTS_SET_RX_HF_2_33_48:
				case LgRoutingIn.DSR_INPUTS_SET_RX_HF_2_49_64:
					prefx = "СФС2.Прм";
					break;
				case LgRoutingIn.DSR_INPUTS_SET_MM_1_16:
				case LgRoutingIn.DSR_INPUTS_SET_MM_17_32:
				case LgRoutingIn.DSR_INPUTS_SET_MM_33_48:
				case LgRoutingIn.DSR_INPUTS_SET_MM_49_64:
					prefx = "МУ1и2.Вх";
					break;
				case LgRoutingIn.DSR_INPUTS_SET_MM_65_80:
					prefx = "МУ9и10";
					break;
				case LgRoutingIn.DSR_INPUTS_SET_MM_81_96:
					prefx = "МУ11и12";
					break;
			}

			// Converts the in-group number to the overall one: input 5 of a 33_48 group gives 5 +
			// 32 = 37. Discrete input groups get no offset; the prefix shows their block instead.
			switch (rIn)
			{
				case LgRoutingIn.DSR_INPUTS_SET_VIRTUAL_INPUT_17_32:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_1_17_32:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_2_17_32:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_1_17_32:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_2_17_32:
				case LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_17_32:
				case LgRoutingIn.DSR_INPUTS_SET_RX_HF_2_17_32:
				case LgRoutingIn.DSR_INPUTS_SET_MM_17_32:
					num += 16;
					break;
				case LgRoutingIn.DSR_INPUTS_SET_VIRTUAL_INPUT_33_48:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_1_33_48:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_2_33_48:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_1_33_48:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_2_33_48:
				case LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_33_48:
				case LgRoutingIn.DSR_INPUTS_SET_RX_HF_2_33_48:
				case LgRoutingIn.DSR_INPUTS_SET_MM_33_48:
					num += 32 ;
					break;
				case LgRoutingIn.DSR_INPUTS_SET_VIRTUAL_INPUT_49_64:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_1_49_64:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_1_CH_2_49_64:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_1_49_64:
				case LgRoutingIn.DSR_INPUTS_SET_RX_DGTL_2_CH_2_49_64:
				case LgRoutingIn.DSR_INPUTS_SET_RX_HF_1_49_64:
				case LgRoutingIn.DSR_INPUTS_SET_RX_HF_2_49_64:
				case LgRoutingIn.DSR_INPUTS_SET_MM_49_64:
					num += 48 ;
					break;
				case LgRoutingIn.DSR_INPUTS_SET_MM_65_80:
					num += 64 ;
					break;
				case LgRoutingIn.DSR_INPUTS_SET_MM_81_96:
					num += 80 ;
					break;
			}

			return prefx + num.ToString();
		}
	}
}
