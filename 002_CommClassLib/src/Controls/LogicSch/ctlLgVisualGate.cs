/*
 * A control that draws one logic gate, with input elements on the left, output elements on the
 * right and an operator block in the middle, joined by arrows. Refill disposes the old child
 * blocks and builds new ones from Source, storing them in ctlBlocks keyed by element or by the
 * gate itself. DrawLines runs on each Paint and looks the blocks up there to place its arrows.
 * Setting Source only raises SourceChanged and PropertyChanged without rebuilding, so Refill must
 * run before the control paints a new gate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CommClassLib.Device;
using CommClassLib.Utils;

namespace CommClassLib.Controls.LogicSch {
	[Browsable(true)]
	public class ctlLgVisualGate : Control {
		LgGate _Source = null;
		/// <summary>
		/// Each input or output element maps to its [source block, key block] pair, and the gate
		/// itself maps to its single operator block.
		/// </summary>
		protected Dictionary<Object, ctlLgVisualBlock[]> ctlBlocks;

		public LgGate Source {
			get { return _Source; }
			set {
				LgGate OldValue = _Source;
				LgGate NewValue = value;
				if (!ReferenceEquals(OldValue, NewValue)) {
					_Source = value;
					OnSourceChanged(OldValue, NewValue);
				}
			}
		}
		public event ChangedEventHandler<LgGate> SourceChanged;
		protected void OnSourceChanged(LgGate o, LgGate n) {
			ChangedEventArgs<LgGate> e = new ChangedEventArgs<LgGate>(o, n);
			if (SourceChanged != null) SourceChanged(this, e);
			OnPropertyChanged();
		}

		public event EventHandler PropertyChanged;
		protected void OnPropertyChanged() {
			EventArgs e = new EventArgs();
			if (PropertyChanged != null) PropertyChanged(this, e);
		}
		/// <summary>
		/// Disposing a child removes it from Controls, which is why the loop ends once the count
		/// reaches zero.
		/// </summary>
		public void Refill() {
			while (Controls.Count > 0) {
				int tmpI = Controls.Count - 1;
				Control c = Controls[tmpI];
				c.Dispose();
			}
			ctlBlocks.Clear();
			if (Source != null) {
				// Each row is 32 px tall: the source block sits at x 0 and the key block at x 116,
				// so input 2 has top 64.
				for (int inx = 0; inx < Source.Input.Count; inx++) {
					LgGateElement tmpE = Source.Input[inx];
					ctlLgVisualBlock tmpI = new ctlLgVisualBlock();
					tmpI.Left = 0;
					tmpI.Top = inx * 32;
					tmpI.Width = 84;
					tmpI.Height = 32;
					tmpI.Text = LgSourceTypesEx.ToString(tmpE.Source) 
						+ "." + tmpE.BitNum.ToString();
					this.Controls.Add(tmpI);
					ctlLgVisualBlock tmpK = new ctlLgVisualBlock();
					tmpK.Left = 0 + 110 + 6;
					tmpK.Top = inx * 32;
					tmpK.Width = 84;
					tmpK.Height = 32;
					tmpK.Text = "КЛЮЧ" + tmpE.KeyNum.ToString();
					this.Controls.Add(tmpK);
					// The element object is the key, so if the same object appears twice, its
					// later blocks replace the earlier entry.
					ctlBlocks[tmpE] = new ctlLgVisualBlock[] { tmpI, tmpK };
				}
				// Outputs mirror the inputs, with the key block at x 306 and the source block at x
				// 422.
				for (int inx = 0; inx < Source.Output.Count; inx++) {
					LgGateElement tmpE = Source.Output[inx];
					ctlLgVisualBlock tmpI = new ctlLgVisualBlock();
					tmpI.Left = 422;
					tmpI.Top = inx * 32;
					tmpI.Width = 84;
					tmpI.Height = 32;
					tmpI.Text = LgSourceTypesEx.ToString(tmpE.Source)
						+ "." + tmpE.BitNum.ToString();
					this.Controls.Add(tmpI);
					ctlLgVisualBlock tmpK = new ctlLgVisualBlock();
					tmpK.Left = 306;
					tmpK.Top = inx * 32;
					tmpK.Width = 84;
					tmpK.Height = 32;
					tmpK.Text = "КЛЮЧ" + tmpE.KeyNum.ToString();
					this.Controls.Add(tmpK);
					ctlBlocks[tmpE] = new ctlLgVisualBlock[] { tmpI, tmpK };
				}
				ctlLgVisualBlock tmpP = new ctlLgVisualBlock();
				// Logic values 1, 2 and 3 pick the operator label; any other value shows "-".
				switch (Source.Logic) {
					case 1:
						tmpP.Text = "ИЛИ";
						break;
					case 2:
						tmpP.Text = "И";
						break;
					case 3:
						tmpP.Text = "НЕ";
						break;
					default:
						tmpP.Text = "-";
						break;
				}
				// The operator block sits at x 232 and is one row taller than the longer side; for
				// example, 3 inputs and 1 output give (3+1)*32 = 128.
				tmpP.Left = (110 + 6) * 2;
				tmpP.Top = 0;
				tmpP.Width = 42;
				tmpP.Height = (Math.Max(Source.Input.Count, Source.Output.Count) + 1) * 32;
				this.Controls.Add(tmpP);
				ctlBlocks[Source] = new ctlLgVisualBlock[] { tmpP };
			}
			// The width is 422 + 84, the right edge of the output source blocks.
			if (AutoSize && Source != null) {
				Width = 506;
				Height = (Math.Max(Source.Input.Count, Source.Output.Count) + 1) * 32;
			}
		}

		public ctlLgVisualGate() {
			AutoSize = true;
			ctlBlocks = new Dictionary<Object, ctlLgVisualBlock[]>();
			Paint += DrawLines;
		}
		/// <summary>
		/// For each input, one arrow runs from the source block to the key block and a second runs
		/// from the key block to the operator's left edge at the key block's mid-height. For
		/// outputs the arrows run the other way, from the operator to the key block and then to the
		/// source block.
		/// </summary>
		void DrawLines(Object sender, PaintEventArgs e) {
			Graphics g = e.Graphics;
			if (Source != null) {
				for (int inx = 0; inx < Source.Input.Count; inx++) {
					LgGateElement tmpE = Source.Input[inx];
					ctlLgVisualBlock c1 = ctlBlocks[tmpE][0];
					ctlLgVisualBlock c2 = ctlBlocks[tmpE][1];
					ctlLgVisualBlock c3 = ctlBlocks[Source][0];
					Pen tmpP = new Pen(ForeColor);
					ViewUtils.DrawArrow(g, tmpP, c1.Right, c1.Top + c1.Height / 2, c2.Left, c2.Top + c2.Height / 2, 4);
					ViewUtils.DrawArrow(g, tmpP, c2.Right, c2.Top + c2.Height / 2, c3.Left, c2.Top + c2.Height / 2, 4);
				}
				for (int inx = 0; inx < Source.Output.Count; inx++) {
					LgGateElement tmpE = Source.Output[inx];
					ctlLgVisualBlock c1 = ctlBlocks[tmpE][0];
					ctlLgVisualBlock c2 = ctlBlocks[tmpE][1];
					ctlLgVisualBlock c3 = ctlBlocks[Source][0];
					Pen tmpP = new Pen(ForeColor);
					ViewUtils.DrawArrow(g, tmpP, c3.Right, c2.Top + c2.Height / 2, c2.Left, c2.Top + c2.Height / 2, 4);
					ViewUtils.DrawArrow(g, tmpP, c2.Right, c2.Top + c2.Height / 2, c1.Left, c1.Top + c1.Height / 2, 4);
				}
			}
		}
	}
}
