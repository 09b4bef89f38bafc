/*
 * Edits an array of T as one header editor plus a foldable panel holding one child editor per
 * element. Both the header and the children are built from the element type passed to the
 * constructor. Reading the header shows the value all children share, or "..." when they differ,
 * and writing the header copies its value into every child before writing the whole array. Each
 * child reads its own element from the parent's Source by the index stored in its Args, and
 * writing a child writes the whole parent and then re-reads the header. SetValue resizes the child
 * list before filling it, and OnRepos lays the children out in a grid of cells inside the panel.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;

using CommClassLib.Controls.FieldControl;
using CommClassLib.Utils.Observable;
using System.Drawing;
using CommClassLib.Utils;


namespace CommClassLib.Controls
{
	public class FieldControlArray<T> : FieldControl<T[]>, IFieldControlArray, IFieldControl
	{
		#region *** Properties ***

		/// <summary>
		/// The control's caption is the header's label text, so renaming the array renames its
		/// header row.
		/// </summary>
		public override string Text
		{
			get
			{
				return Header.Text;
			}
			set
			{
				Header.Text = value;
			}
		}

		IFieldControlValue IFieldControlArray.Header
		{
			get
			{
				return Header;
			}
		}

		/// <summary>
		/// A header value equal to HeaderNullValue (default(T), so 0 for int or null for string) is
		/// ignored, so the null value returned for differing children never overwrites them; any
		/// other value is set on every child and then written as one array.
		/// </summary>
		protected virtual void Header_Write(T v, object[] args, ref object[] output)
		{
			if (!object.Equals(v, HeaderNullValue))
			{
				foreach (FieldControlValue<T> c in Fields)
				{
					c.SetValue(v);
				}
				Write();
			}
		}

		/// <summary>
		/// When the children differ, the header shows "..." and GetCommonValue returns
		/// HeaderNullValue.
		/// </summary>
		protected virtual T Header_Read(object[] args, ref bool success, ref object[] output)
		{
			bool isValuesDif;
			T v = GetCommonValue(out isValuesDif);
			if (isValuesDif)
			{
				Header.Element.Text = "...";
			}
			return v;
		}

		/// <summary>
		/// Returns a new list on each call, so adding to or removing from the result leaves Fields
		/// untouched.
		/// </summary>
		List<IFieldControl> IFieldControlArray.Fields
		{
			get
			{
				//хак, по-другому не могу передать множество типов в функции
				var list = new List<IFieldControl>(Fields.ToArray());
				return list;
			}
		}

		/// <summary>
		/// Keeps Panel's child controls in step with the observable list, so adding a field to
		/// Fields is enough to show it.
		/// </summary>
		private void Fields_OnChanged(object sender, ObservableArgs<int, FieldControlValue<T>> e)
		{
			if (e.Old != null)
			{
				Panel.Controls.Remove(e.Old);
			}

			if (e.New != null)
			{
				Panel.Controls.Add(e.New);
			}
		}

		/// <summary>
		/// Its value mirrors the children; see Header_Read and Header_Write.
		/// </summary>
		public FieldControlValue<T> Header;
		protected T HeaderNullValue;

		/// <summary>
		/// Index i of this list holds the editor for element i of the value array; the order
		/// matters to GetValue, SetValue and Controls_Read.
		/// </summary>
		public FieldsList Fields;
		public Panel Panel;
		
		
		/// <summary>
		/// Получает общее значение полей. 
		/// Если значения отличаются, возвращается нулевое значение и значение isValuesDif = true.
		/// </summary>
		/// <param name="isValuesDif">Отличаются ли значения полей.</param>
		/// <returns></returns>
		protected virtual T GetCommonValue(out bool isValuesDif)
		{
			//значение по умолчанию - нулевое
			T v = HeaderNullValue;
			//значения различны
			isValuesDif = true;

			//если есть хотя бы одно поле в группе
			if (Fields.Count > 0)
			{
				// For values {2, 2, 2} the result is 2 and isValuesDif is false; for {2, 3} the
				// loop stops at index 1 and the result stays the null value with isValuesDif true;
				// a single field always yields its own value; with no fields, isValuesDif stays
				// true.
				bool isValuesSame = true;
				T curVal = Fields[0].GetValue();

				//итерируем по полям
				for (int i = 1; i < Fields.Count; i++)
				{
					var f = Fields[i];
					// Compared through object.Equals, so a null value of a reference type is
					// handled.
					isValuesSame = object.Equals(curVal, f.GetValue());

					//как только нашли несовпадение, выходим из цикла
					if (!isValuesSame) break;
				}

				//если значения совпали, проставляем отметки
				if (isValuesSame)
				{
					v = curVal;
					isValuesDif = false;
				}
			}

			return v;
		}

		#region SingleMode

		private bool _SingleMode;
		/// <summary>
		/// Turning single mode on hides the fold button and folds the panel; turning it off shows
		/// the button but leaves the panel folded.
		/// </summary>
		public bool SingleMode
		{
			get
			{
				return _SingleMode;
			}
			set
			{
				bool prev = _SingleMode;
				bool val = value;
				if (prev != val)
				{
					_SingleMode = val;
					OnSingleModeChanged(prev, val);
				}
			}
		}

		protected virtual void OnSingleModeChanged(bool o, bool n)
		{
			FoldButton.Visible = !n;
			Folded = n;
		}

		#endregion
		#region FoldedMode

		private bool _Folded;
		/// <summary>
		/// The handler runs on the UI thread through Invoke when the setter is called from another
		/// thread, because it changes controls.
		/// </summary>
		public bool Folded
		{
			get
			{
				return _Folded;
			}
			set
			{
				bool prev = _Folded;
				bool val = value;
				if (prev != val)
				{
					_Folded = val;
					if (!InvokeRequired)
					{
						OnFoldedChanged(prev, val);
					}
					else
					{
						Invoke(new MethodInvoker(() =>
						{
							OnFoldedChanged(prev, val);
						}));
					}
				}
			}
		}

		/// <summary>
		/// "-" marks an open panel and "+" a folded one; hiding the panel raises VisibleChanged,
		/// and Size_Refresh then resizes this control.
		/// </summary>
		protected virtual void OnFoldedChanged(bool o, bool n)
		{
			if (!n)
			{
				FoldButton.Text = "-";
				Panel.SuspendLayout();
				Panel.Visible = true;
				Panel.ResumeLayout(); 
			}
			else
			{
				FoldButton.Text = "+";
				Panel.SuspendLayout();
				Panel.Visible = false;
				Panel.ResumeLayout();
			}
			
			Repos();
		}

		#endregion
		#region Additional elements

		public CustomButton FoldButton;
		/// <summary>
		/// Starts false to match a hidden button, so the first Repos with a visible button narrows
		/// the header element by 23.
		/// </summary>
		protected bool FoldButton_PrevVisible = false;
		private void FoldButton_OnClick(object sender, EventArgs e)
		{
			Folded = !Folded;
		}

		/// <summary>
		/// Shrinks or grows this control so its bottom edge meets the panel's.
		/// </summary>
		private void Size_Refresh(object sender, EventArgs e)
		{
			Height = Panel.Bottom;
		}

		#endregion


		#endregion
		#region *** Functions ***

		public FieldControlArray(Type elementsType)
		{
			HeaderNullValue = default(T);
			// elementsType must be a FieldControlValue<T> subclass with a public parameterless
			// constructor, or this cast and the one in FieldsList.Create fail.
			Header = (FieldControlValue<T>)Activator.CreateInstance(elementsType);
			Header.WriteFunc = Header_Write;
			Header.ReadFunc = Header_Read;
			Controls.Add(Header);

			//panel
			Panel = new Panel();
			Panel.AutoScroll = true;
			Controls.Add(Panel);

			Fields = new FieldsList(this, elementsType);
			Fields.Changed += Fields_OnChanged;

			FoldButton = new CustomButton();
			FoldButton.Size = new Size(20, 20);
			FoldButton.Appearance.BorderColorBlocked = SystemColors.ActiveBorder;
			FoldButton.Appearance.BorderColorIdle = SystemColors.ActiveBorder;
			FoldButton.Appearance.Rotation = 0f;
			FoldButton.Appearance.Smoothing = 1f;
			FoldButton.Appearance.Shape = Shapes.Semicircle;
			FoldButton.TextAlign = ContentAlignment.MiddleCenter;
			FoldButton.State = CustomButton.States.Idle;
			FoldButton.Click += FoldButton_OnClick;
			Controls.Add(FoldButton);

			Panel.SizeChanged += Size_Refresh;
			Panel.VisibleChanged += Size_Refresh;

			FoldButton.VisibleChanged += Repos;

			//hook for reset
			ValidationFunc = Source_OnValidation;
			// _Folded is false at this point, so this assignment runs OnFoldedChanged and the
			// control starts folded with "+" on the button.
			Folded = true;
		}

		#endregion
		#region *** FieldControl<T[]> ***

		/// <summary>
		/// Builds a new array in child order, one element per child.
		/// </summary>
		public override T[] GetValue()
		{
			T[] v = (T[])Array.CreateInstance(typeof(T), Fields.Count);
			for (int i = 0; i < Fields.Count; i++)
			{
				var c = Fields[i];
				v[i] = c.GetValue();
			}
			return v;
		}

		public override void SetValue(T[] v)
		{
			// Refill first makes Count equal v.Length, so v[i] below stays in range; v must not be
			// null, because Refill reads its Length.
			Fields.Refill(v);
			for (int i = 0; i < Fields.Count; i++)
			{
				var c = Fields[i];
				c.SetValue(v[i]);
			}
			// Re-reads the header so it shows the new common value or "...".
			Header.Read();
			Repos();
		}

		public override T[] Read(out bool result, out object[] output)
		{
			T[] v = base.Read(out result, out output);

			//название полей
			string[] fieldNames = new string[0];
			// output[0], when it is a string[], names the children in order; with names {"A"} and
			// three children the captions become "A", "№2", "№3".
			if ((output != null) && (output[0] != null) && (output[0].GetType() == typeof(string[]))) fieldNames = (string[])output[0];
			
			for (int i = 0; i < Fields.Count; i++)
			{
				var f = Fields[i];
				if (i < fieldNames.Length)
				{
					f.Text = fieldNames[i];
				}
				else
				{
					f.Text = string.Format("№{0}", i + 1);
				}
			}

			//разметка, колонки и ряды
			int[] id = new int[0];
			// output[1], when it is an int[], becomes the grouping markup used by OnRepos.
			if ((output != null) && (output.Length > 1) && (output[1] != null) && (output[1].GetType() == typeof(int[]))) id = (int[])output[1];
			Fields.Markup = id;
			
			return v;
		}

		/// <summary>
		/// The array is valid only when every child's Source is valid; checking stops at the first
		/// invalid child, and an empty array is valid.
		/// </summary>
		protected bool Source_OnValidation(T[] v, object[] args)
		{
			bool isValid = true;
			foreach (var c in Fields)
			{
				isValid = ((IFieldControl)c).Source.IsValid();
				if (!isValid)	break;
			}
			return isValid;
		}

		/// <summary>
		/// The array's own state is ignored; each child colours itself from its own state.
		/// </summary>
		internal override void RefreshHighlights(bool isValid, bool isChanged)
		{
			Fields.RefreshHighlights();
		}

		protected override void OnRepos()
		{
			//width adjustment as fold button visibility changed

			if (FoldButton_PrevVisible != FoldButton.Visible)
			{
				FoldButton_PrevVisible = FoldButton.Visible;

				if (FoldButton.Visible)
				{
					// 23 is the 20-pixel fold button plus its 3-pixel gap, given back to or taken
					// from the header element when the button is shown or hidden.
					Header.Element.Width -= 23;
				}
				else
				{
					Header.Element.Width += 23;
				}
			}
			if (FoldButton.Visible)
			{
				Header.Width = Width - FoldButton.Width - 3;
			}
			else
			{
				Header.Width = Width;
			}

			Header.Repos();
			Header.Left = 0;
			Header.Top = (Header.Size.Height - Header.Height) / 2;
			//fold button
			FoldButton.Left = Width - FoldButton.Width - 3;
			FoldButton.Top = (Header.Height - FoldButton.Height) / 2;
			//size of control
			int controlHeight = 0;

			//get real element size
			if (Panel.Visible)
			{
				const int mw = 32, mh = 32;
				//mw - max elem width
				//mh - max elem height
				//ew - elements width
				//eh - elements height
				int mw1 = mw, mh1 = mh, ew = mw1, eh = mh1;
				foreach (FieldControlValue<T> c in Fields)
				{
					int d = 3 + c.Label.Width + 3 + c.Element.Width;
					if (d > mw1)
					{
						mw1 = d;
					}

					if (c.Size.Height > mh1)
					{
						mh1 = c.Size.Height;
					}

					if (c.Size.Width > ew)
					{
						ew = c.Size.Width;
					}

					if (c.Size.Height > eh)
					{
						eh = c.Size.Height;
					}
				}
				// Each grid cell is the widest and tallest child plus 3, and never smaller than 35
				// by 35, because ew and eh start at 32.
				mw1 = ew + 3;
				mh1 = eh + 3;

				//columns and rows stuff
				int hs = 0, vs = 0;
				int rows = Fields.Rows;
				int columns = Fields.Columns;
				// With the defaults Rows = -1 and Columns = 4, ten children give rows = ceil(10 /
				// 4) = 3; when both or neither are positive, rows becomes int.MaxValue and
				// everything stays in one column.
				if ((rows <= 0) && (columns > 0))
				{
					rows = (int)Math.Ceiling((float)Fields.Count / (float)columns);
				}
				else if ((rows > 0) && (columns <= 0))
				{
					columns = Fields.Count / rows;
				}
				else
				{
					rows = int.MaxValue;
					columns = int.MaxValue;
				}

				var l = new List<int>(Fields.Markup);

				int x = 0, y = 0;

				//set fields size and pos
				for (int i = 0; i < Fields.Count; i++)
				{
					var f = Fields[i];
					int cx = (x + hs) * mw1;
					int cy = (y + vs) * mh1;

					if (f.Left != cx) f.Left = cx;
					if (f.Top != cy) f.Top = cy;

					f.Repos();

					// Cells fill down a column first: with rows = 3, children 0–2 go to column 0,
					// children 3–5 to column 1, and child 9 to column 3, row 0.
					y++;
					//next row
					if (y >= rows)
					{
						y = 0;
						x++;
					}

					//get new markup
					if (l.Count > 0)
					{
						// Each markup entry counts the children in one block; when it reaches
						// zero, placement restarts at column 0, rows further down. With Markup {2,
						// 3} and rows = 3, children 0 and 1 sit in rows 0 and 1, and child 2
						// starts at row 3.
						int a = 0;
						l[a]--;
						if (l[a] <= 0)
						{
							l.RemoveAt(a);
							y = 0;
							x = 0;

							//next column
							vs += rows;
						}
					}

					//update elements size
					controlHeight = Math.Max(controlHeight, f.Bottom + mh1);
				}
			}

			//set control size
			Panel.Width = Width;
			// controlHeight is the lowest child bottom plus one spare cell; a folded panel keeps a
			// height of 1.
			Panel.Height = Math.Max(1, controlHeight);
			Panel.Left = Header.Left;
			Panel.Top = Header.Bottom;

			Height = Math.Max(Header.Bottom, Panel.Bottom);
		}

		/// <summary>
		/// Enabled state, read-only state and accepted changes all pass from the array to its
		/// header and to every child.
		/// </summary>
		public override void MarkEnabled(bool v)
		{
			base.MarkEnabled(v);
			Header.MarkEnabled(v);
			foreach (IFieldControl c in Fields)
			{
				c.MarkEnabled(v);
			}
		}

		public override void MarkReadonly(bool v)
		{
			base.MarkReadonly(v);
			Header.MarkReadonly(v);
			foreach (IFieldControl c in Fields)
			{
				c.MarkReadonly(v);
			}
		}

		public override void AcceptChanges()
		{
			base.AcceptChanges();
			Header.AcceptChanges();
			foreach (IFieldControl c in Fields)
			{
				c.AcceptChanges();
			}
		} 
		#endregion
		#region *** IFieldControl ***

		int IFieldControl.Width
		{
		  get
		  {
				return Width;
		  }
		  set
		  {
				Width = value;
		  }
		}

		int IFieldControl.Height
		{
		  get
		  {
				return Height;
		  }
		  set
		  {
				Height = value;
		  }
		}

		Point IFieldControl.Location
		{
		  get
		  {
				return Location;
		  }
		  set
		  {
				Location = value;
		  }
		}

		event EventHandler IFieldControl.SizeChanged
		{
			add
			{
				SizeChanged += value;
			}
			remove
			{
				SizeChanged -= value;
			}
		}

		bool IFieldControl.Visible
		{
			get
			{
				return Visible;
			}
		}

		event EventHandler IFieldControl.VisibleChanged
		{
			add
			{
				VisibleChanged += value;
			}
			remove
			{
				VisibleChanged -= value;
			}
		}
		#endregion

		#region FieldsList

		/// <summary>
		/// Creates, removes and configures the child editors of one array control. Its width
		/// settings also apply to children that already exist.
		/// </summary>
		public class FieldsList : ObservableList<FieldControlValue<T>>
		{
			private FieldControlArray<T> Parent;
			private Type CreateType;

			/// <summary>
			/// Changing this width resizes the element of every existing child, and children
			/// created later use it too.
			/// </summary>
			public int ElementsWidth
			{
				get
				{
					return _ElementsWidth;
				}
				set
				{
					_ElementsWidth = value;
					foreach (var c in this)
					{
						c.Element.Width = value;
					}
				}
			}

			public int LabelsWidth
			{
				get
				{
					return _LabelsWidth;
				}
				set
				{
					_LabelsWidth = value;
					foreach (var c in this)
					{
						c.Label.Width = value;
					}
				}
			}


			/// <summary>
			/// args[0] is taken as the child's element index, which Refill adds to the child's
			/// Args; when the parent's Source read fails, the result is default(T).
			/// </summary>
			private T Controls_Read(object[] args, ref bool success, ref object[] output)
			{
				var pc = Parent;
				T[] v = pc.Source.Get(out success);

				T oval = default(T);
				if (success)
				{
					int i = (int)args[0];

					oval = v[i];
				}

				return oval;
			}

			/// <summary>
			/// A child edit writes the whole array through the parent, then updates the header's
			/// common value and the highlights of all children.
			/// </summary>
			private void Controls_Write(T v, object[] args, ref object[] output)
			{
				//write
				var pc = Parent;
				pc.Write();

				//reset state
				pc.Header.Read();
				pc.RefreshHighlights();
			}

			/// <summary>
			/// With the defaults (labels 50, elements 90), a new child is 140 wide; children added
			/// under a read-only parent start read-only.
			/// </summary>
			internal FieldControlValue<T> Create()
			{
				FieldControlValue<T> c = (FieldControlValue<T>)Activator.CreateInstance(CreateType);

				c.Width = LabelsWidth + ElementsWidth;
				c.Label.Width = LabelsWidth;
				c.Element.Width = ElementsWidth;

				if (Parent.Readonly) c.MarkReadonly();

				c.ReadFunc = Controls_Read;
				c.WriteFunc = Controls_Write;

				return c;
			}

			/// <summary>
			/// Removal works from the end, detaching and disposing each editor; additions take
			/// index Count as their Args entry. Together these keep each child's stored index equal
			/// to its position.
			/// </summary>
			internal void Refill(T[] arr)
			{
				//удаляем
				while (Count > arr.Length)
				{
					int i = Count - 1;
					var c = this[i];
					RemoveAt(i);
					c.Parent = null;
					c.Dispose();
				}
				//добавляем
				while (Count < arr.Length)
				{
					int i = Count;
					var c = Create();
					c.Args.Add(i);
					Add(c);
				}
				//refresh
				for (int i = 0; i < Count; i++)
				{
					var c = this[i];
					c.Repos();
				}
			}

			internal void RefreshHighlights()
			{
				foreach (var c in this)
				{
					c.RefreshHighlights();
				}
			}

			#region Properties

			/// <summary>
			/// A positive Rows with Columns &lt;= 0 fixes the row count instead; see OnRepos.
			/// </summary>
			public int Rows = -1;
			public int Columns = 4;

			/// <summary>
			/// An empty markup means no blocks, so every child goes into the one grid.
			/// </summary>
			public int[] Markup = new int[0];

			protected int _ElementsWidth = 90;

			protected int _LabelsWidth = 50;

			#endregion

			public FieldsList(FieldControlArray<T> parent, Type elementsType)
			{
				Parent = parent;
				CreateType = elementsType;
			}
		}

		#endregion
	}
}
