/*
 * Holds everything CustomButton needs to paint itself: four back colours and four border colours
 * (one of each per button state), plus border width, shape, rounding, rotation and image inset.
 * Each setter stores the new value and raises ParameterChanged only when it differs from the old
 * one. CustomButton subscribes to that event to repaint. GetBackBrush and GetBorderPen map a
 * CustomButton state to one of the colours and build a new brush or pen on every call. The
 * TypeConverter attribute lets the property grid expand an instance into these properties.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using CommClassLib.Utils;

namespace CommClassLib.Controls
{
    [TypeConverter(typeof(CustomButtonAppearanceTypeConverter))]
    public class CustomButtonAppearance
    {
        /// <summary>
        /// Fill colour while the button is Idle. The DefaultValue attribute names the same system
        /// colour, so the designer leaves an unchanged value out of generated code.
        /// </summary>
        private Color _BackColorIdle = SystemColors.Control;

        [System.ComponentModel.Category("Фон")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(typeof(Color), "Control")]
        public Color BackColorIdle
        {
            get { return _BackColorIdle; }
            set
            {
                Color o = _BackColorIdle;
                Color n = value;
                if (o != n)
                {
                    _BackColorIdle = n;
                    OnParameterChanged();
                }
            }
        }


        /// <summary>
        /// The Focus fill has the same default as Idle, so by default hovering changes only the
        /// border (ActiveBorder to HotTrack).
        /// </summary>
        private Color _BackColorFocus = SystemColors.Control;

        [System.ComponentModel.Category("Фон")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(typeof(Color), "Control")]
        public Color BackColorFocus
        {
            get { return _BackColorFocus; }
            set
            {
                Color o = _BackColorFocus;
                Color n = value;
                if (o != n)
                {
                    _BackColorFocus = n;
                    OnParameterChanged();
                }
            }
        }


        /// <summary>
        /// Pushed fill; of the four default back colours, only this one and Blocked differ from
        /// Idle.
        /// </summary>
        private Color _BackColorPushed = SystemColors.InactiveCaption;

        [System.ComponentModel.Category("Фон")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(typeof(Color), "InactiveCaption")]
        public Color BackColorPushed
        {
            get { return _BackColorPushed; }
            set
            {
                Color o = _BackColorPushed;
                Color n = value;
                if (o != n)
                {
                    _BackColorPushed = n;
                    OnParameterChanged();
                }
            }
        }


        /// <summary>
        /// Blocked fill, shown whenever the button is disabled, because State_Update then always
        /// chooses Blocked.
        /// </summary>
        private Color _BackColorBlocked = SystemColors.ControlLight;

        [System.ComponentModel.Category("Фон")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(typeof(Color), "ControlLight")]
        public Color BackColorBlocked
        {
            get { return _BackColorBlocked; }
            set
            {
                Color o = _BackColorBlocked;
                Color n = value;
                if (o != n)
                {
                    _BackColorBlocked = n;
                    OnParameterChanged();
                }
            }
        }


        /// <summary>
        /// Chooses the back colour for the given state; a value outside the four named states falls
        /// through to Color.Black. OnPaint asks for a brush on every paint, and each call returns a
        /// new SolidBrush.
        /// </summary>
        public Brush GetBackBrush(CustomButton.States state)
        {
            // This placeholder is always overwritten before the brush is returned.
            Brush brush = null!;
            Color brushcolor = Color.Black;
            switch (state)
            {
                case CustomButton.States.Idle:
                    brushcolor = this.BackColorIdle;
                    break;
                case CustomButton.States.Focus:
                    brushcolor = this.BackColorFocus;
                    break;
                case CustomButton.States.Pushed:
                    brushcolor = this.BackColorPushed;
                    break;
                case CustomButton.States.Blocked:
                    brushcolor = this.BackColorBlocked;
                    break;
            }
            brush = new SolidBrush(brushcolor);
            return brush;
        }


        /// <summary>
        /// Pen width for the border. CustomButton also uses it to inset the image and to enlarge
        /// the Region rectangle by this amount on each side.
        /// </summary>
        private int _BorderWidth = 1;

        [System.ComponentModel.Category("Граница")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(typeof(int), "1")]
        public int BorderWidth
        {
            get { return _BorderWidth; }
            set
            {
                int o = _BorderWidth;
                int n = value;
                if (o != n)
                {
                    _BorderWidth = n;
                    OnParameterChanged();
                }
            }
        }


        private Color _BorderColorIdle = SystemColors.ActiveBorder;

        /// <summary>
        /// The DefaultValue attribute here names ActiveBorder, the same colour the field starts as.
        /// The designer compares the value against the attribute to decide whether to serialize it.
        /// </summary>
        [System.ComponentModel.Category("Граница")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(typeof(Color), "ActiveBorder")]
        public Color BorderColorIdle
        {
            get { return _BorderColorIdle; }
            set
            {
                Color o = _BorderColorIdle;
                Color n = value;
                if (o != n)
                {
                    _BorderColorIdle = n;
                    OnParameterChanged();
                }
            }
        }


        /// <summary>
        /// Focus and Pushed borders both default to HotTrack, so by default only the fill tells
        /// these two states apart.
        /// </summary>
        private Color _BorderColorFocus = SystemColors.HotTrack;

        [System.ComponentModel.Category("Граница")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(typeof(Color), "HotTrack")]
        public Color BorderColorFocus
        {
            get { return _BorderColorFocus; }
            set
            {
                Color o = _BorderColorFocus;
                Color n = value;
                if (o != n)
                {
                    _BorderColorFocus = n;
                    OnParameterChanged();
                }
            }
        }


        private Color _BorderColorPushed = SystemColors.HotTrack;

        [System.ComponentModel.Category("Граница")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(typeof(Color), "HotTrack")]
        public Color BorderColorPushed
        {
            get { return _BorderColorPushed; }
            set
            {
                Color o = _BorderColorPushed;
                Color n = value;
                if (o != n)
                {
                    _BorderColorPushed = n;
                    OnParameterChanged();
                }
            }
        }


        private Color _BorderColorBlocked = SystemColors.ActiveBorder;

        /// <summary>
        /// The DefaultValue attribute here names ActiveBorder, the same colour the field starts
        /// as.
        /// </summary>
        [System.ComponentModel.Category("Граница")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(typeof(Color), "ActiveBorder")]
        public Color BorderColorBlocked
        {
            get { return _BorderColorBlocked; }
            set
            {
                Color o = _BorderColorBlocked;
                Color n = value;
                if (o != n)
                {
                    _BorderColorBlocked = n;
                    OnParameterChanged();
                }
            }
        }

        /// <summary>
        /// Same state-to-colour mapping as GetBackBrush, using the border colours. The colour is
        /// wrapped in a brush, and each call returns a new Pen of width BorderWidth.
        /// </summary>
        public Pen GetBorderPen(CustomButton.States state)
        {
            Brush brush = null!;
            Color brushcolor = Color.Black;
            switch (state)
            {
                case CustomButton.States.Idle:
                    brushcolor = this.BorderColorIdle;
                    break;
                case CustomButton.States.Focus:
                    brushcolor = this.BorderColorFocus;
                    break;
                case CustomButton.States.Pushed:
                    brushcolor = this.BorderColorPushed;
                    break;
                case CustomButton.States.Blocked:
                    brushcolor = this.BorderColorBlocked;
                    break;
            }
            brush = new SolidBrush(brushcolor);
            return new Pen(brush, BorderWidth);
        }



        /// <summary>
        /// Passed unchanged to ViewUtils.AddShape when CustomButton builds its path, for both the
        /// painted outline and the Region.
        /// </summary>
        private Shapes _Shape = Shapes.Rectangle;

        [System.ComponentModel.Category("Прочее")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(Shapes.Rectangle)]
        public Shapes Shape
        {
            get { return _Shape; }
            set
            {
                Shapes o = _Shape;
                Shapes n = value;
                if (o != n)
                {
                    _Shape = n;
                    OnParameterChanged();
                }
            }
        }


        /// <summary>
        /// Rounding amount handed to ViewUtils.AddShape together with Shape; 0 by default.
        /// </summary>
        protected float _Smoothing = 0f;

        [System.ComponentModel.Category("Прочее")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Насколько закруглена форма кнопки.")]
        [System.ComponentModel.DefaultValue(0)]
        public float Smoothing
        {
            get { return _Smoothing; }
            set
            {
                float o = _Smoothing;
                float n = value;
                if (o != n)
                {
                    _Smoothing = n;
                    OnParameterChanged();
                }
            }
        }


        /// <summary>
        /// Passed alongside Smoothing to ViewUtils.AddShape; the default is Direction8.All.
        /// </summary>
        private Direction8 _SmoothingDirection = Direction8.All;

        [System.ComponentModel.Category("Прочее")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(Direction8.All)]
        public Direction8 SmoothingDirection
        {
            get { return _SmoothingDirection; }
            set
            {
                Direction8 o = _SmoothingDirection;
                Direction8 n = value;
                if (o != n)
                {
                    _SmoothingDirection = n;
                    OnParameterChanged();
                }
            }
        }


        /// <summary>
        /// Angle in degrees, as Matrix.RotateAt expects, about the top-left of the shape's bounds;
        /// it applies to both the drawn shape and the Region.
        /// </summary>
        private float _Rotation = 0f;

        [System.ComponentModel.Category("Прочее")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(3)]
        public float Rotation
        {
            get { return _Rotation; }
            set
            {
                float o = _Rotation;
                float n = value;
                if (o != n)
                {
                    _Rotation = n;
                    OnParameterChanged();
                }
            }
        }


        /// <summary>
        /// Extra pixels between the border and the image on every side. With the default 3 and
        /// border 1, the image starts 4 px in from the top-left corner.
        /// </summary>
        private int _ImageCrop = 3;

        [System.ComponentModel.Category("Прочее")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DefaultValue(3)]
        public int ImageCrop
        {
            get { return _ImageCrop; }
            set
            {
                int o = _ImageCrop;
                int n = value;
                if (o != n)
                {
                    _ImageCrop = n;
                    OnParameterChanged();
                }
            }
        }


        public CustomButtonAppearance() { }

        /// <summary>
        /// Carries no detail about which property changed; handlers only learn that something
        /// changed and must reread what they need.
        /// </summary>
        public event EventHandler? ParameterChanged;

        /// <summary>
        /// Runs after the backing field is updated, so a handler that repaints already sees the new
        /// value.
        /// </summary>
        protected void OnParameterChanged()
        {
            EventArgs args = new EventArgs();
            this.ParameterChanged?.Invoke(this, args);
        }
    }
}
