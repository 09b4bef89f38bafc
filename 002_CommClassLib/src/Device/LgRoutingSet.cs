using System;
using CommClassLib.Utils;
using CommClassLib.Utils.Observable;


namespace CommClassLib.Device
{
	/// <summary>
	/// Сет/Группа для коммутации
	/// LgRouting -> LgRoutingSet -> LgRoutingInput
	/// </summary>
	public class LgRoutingSet
	{
		/// <summary>
		/// Set owns inputs; Parent and Inputs are kept two-way in step like the other levels.
		/// </summary>
		private LgRouting _Parent;
		private int _Num;
		private LgRoutingIn _In;
		public ObservableList<LgRoutingInput> Inputs;


		#region Parent

		/// <summary>
		/// Родительская конфигурация. Определяет общий набор элементов
		/// </summary>
		public LgRouting Parent 
		{
			get { return _Parent; }
			set
			{
				var o = _Parent;
				var n = value;
				if (o != n)
				{
					_Parent = value;
					OnParentChanged(o, n);
				}
			}
		}

		/// <summary>
		/// Событие изменения родительской конфигурации
		/// </summary>
		public event ChangedEventHandler<LgRouting> ParentChanged;

		/// <summary>
		/// Обработка изменения родительской конфигурации
		/// </summary>
		/// <param name="o">Старый параметр</param>
		/// <param name="n">Новый параметр</param>
		private void OnParentChanged(LgRouting o, LgRouting n)
		{
			// Вызовем установку обратной ссылки для Remove
			if (o != null) 
			{
				if (o.Sets.Contains(this) == true)
					o.Sets.Remove(this);
			}
			// Вызовем установку обратной ссылки для Add
			if (n != null) 
			{
				if (n.Sets.Contains(this) == false)
					n.Sets.Add(this);
			}

			var ea = new ChangedEventArgs<LgRouting>(o, n);

			if (ParentChanged != null)
				ParentChanged(this, ea);
		}

		#endregion

		#region Num

		/// <summary>
		/// Внутренный номер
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
			// PropertyChanged fires after the typed event, for listeners that only need to know
			// something changed.
			OnPropertyChanged();
		}

		#endregion

		#region In

		/// <summary>
		/// Группа
		/// </summary>
		public LgRoutingIn In 
		{
			get { return _In; }
			set
			{
				var o = _In;
				var n = value;
				if (o != n)
				{
					_In = value;
					OnInChanged(o, n);
				}
			}
		}

		/// <summary>
		/// Событие изменения входа
		/// </summary>
		public event ChangedEventHandler<LgRoutingIn> InChanged;

		/// <summary>
		/// Обработка изменения входа
		/// </summary>
		/// <param name="o">Старый параметр</param>
		/// <param name="n">Новый параметр</param>
		private void OnInChanged(LgRoutingIn o, LgRoutingIn n)
		{
			var ea = new ChangedEventArgs<LgRoutingIn>(o, n);
			if (InChanged != null)
				InChanged(this, ea);
			OnPropertyChanged();
		}

		#endregion


		private void Inputs_Childs(object sender, ObservableArgs<int, LgRoutingInput> e)
		{
			if (e.Old != null)
			{
				// Only clear the back-reference if the removed input still points here.
				if (e.Old.ParentSet == this)
					e.Old.ParentSet = null;
			}
			if (e.New != null)
				e.New.ParentSet = this;
		}

		public LgRoutingSet()
		{
			Inputs = new ObservableList<LgRoutingInput>();
			// Subscribing in the constructor means any input added to Inputs gets ParentSet set to
			// this set, which in turn refills its masks.
			Inputs.Changed += Inputs_Childs;
		}

		public LgRoutingSet(LgRoutingIn rIn) : this()
		{
			this.In = rIn;
		}


		public event System.EventHandler PropertyChanged;

		protected void OnPropertyChanged()
		{
			EventArgs ea = new EventArgs();
			if (PropertyChanged != null)
				PropertyChanged(this, ea);
		}
	}
}
