/*
 * Lays out a group of key contacts for a DXF schematic and draws the wires that join them in
 * series or in parallel. The constructors turn a key list into DXF_ElementaryComponent keys with
 * designators. CalcSize fixes the group's width, height and input-line offset, CalcBaseInPoints
 * places each key's input relative to the group's top-left corner, and SetLocationFromInPoint runs
 * both in that order, moves every key to absolute coordinates and calls CalcListPoint to build the
 * wiring polylines in lst_Points. AND groups chain keys in series, single-column OR groups connect
 * them in parallel between two vertical rails, and an empty group draws one straight line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace CommClassLib.dxf_export
{
    class SchGroupVisClass
    {
        public ValbelorComponents.LogicTypes LogicType;

        public List<DXF_ElementaryComponent> lEC_Keys;

        public DXF_ElementaryComponent FakeKey; // Ключ-призрак для отрисовки размера группы-заглушки

        // lst_BaseInPoints это координаты всех ключей с отсчётом от края окна
        private List<PointF> lst_BaseLocations;   // Base in points and locations of  keys
        /// <summary>
        /// Input point of each key relative to the group's top-left corner, filled by
        /// CalcBaseInPoints in key order so index i matches lEC_Keys[i].
        /// </summary>
        private List<PointF> lst_BaseInPoints;

        /// <summary>
        /// Group input and output on the left and right edges at height YINDim, in local
        /// coordinates.
        /// </summary>
        private PointF InPoint;
        private PointF OutPoint;

        public float YINDim;  // Отступ входной точки от верхнего левого угла

        private int NumColumns = 0;    // Число колонок - только для отрисовки ВЫРОВНЕННОЙ
        private float Space;         // Расстояние между ключами
        private float FactWidth;    // Фактическая ширина набора SvgKeys с учетом колонок и зазоров
        private float FactHeight;

        /// <summary>
        /// Wiring polylines in absolute coordinates, cleared and rebuilt by each CalcListPoint
        /// call.
        /// </summary>
        public List<List<PointF>> lst_Points;

        private PointF Location;     // Расположение группы ключей

        public SchGroupVisClass(SchGroupClass SchDescriptor, float yp_key)
        {
            // Designators here are "RSX" plus the name the numeration gives for each key number.
            string key_prefix = "RSX";

            LogicType = SchDescriptor.LogicType;

            lEC_Keys = new List<DXF_ElementaryComponent>();
            lst_BaseLocations = new List<PointF>();
            lst_Points = new List<List<PointF>>();
            lst_BaseInPoints = new List<PointF>();

            for (int i = 0; i < SchDescriptor.KeysNum.Count; i++)
            {
                int key_no = SchDescriptor.KeysNum[i];
                // A key whose inverted flag is set uses the KEYINV block instead of KEY.
                string key_type = SchDescriptor.KeysInv[i] ? "KEYINV" : "KEY";

                DXF_ElementaryComponent ec = new DXF_ElementaryComponent(key_type);
                string desg = key_prefix + ValbelorComponents.Numeration.GetNameKey(key_no);
                ec.Designator = desg;
                lEC_Keys.Add(ec);
            }
            FakeKey = new DXF_ElementaryComponent("KEY");
        }

        public SchGroupVisClass(SchGroupClass SchDescriptor, float yp_key, List<string> key_short_name)
        {
            // Заполняем не определяя префикс ключей
            LogicType = SchDescriptor.LogicType;

            lEC_Keys = new List<DXF_ElementaryComponent>();
            lst_BaseLocations = new List<PointF>();
            lst_Points = new List<List<PointF>>();
            lst_BaseInPoints = new List<PointF>();

            for (int i = 0; i < SchDescriptor.KeysNum.Count; i++)
            {
                int key_no = SchDescriptor.KeysNum[i];
                string key_type = SchDescriptor.KeysInv[i] ? "KEYINV" : "KEY";

                DXF_ElementaryComponent ec = new DXF_ElementaryComponent(key_type);

                // Реализую короткие имена ключей вот тут
                string desg = string.Format("SA{0}", i + 1);
                // The default "SA" name counts keys by position from 1; a short name at the same
                // index replaces it, and keys past the end of key_short_name keep the default.
                if (i < key_short_name.Count)
                {
                    desg = key_short_name[i].ToString();
                }
                ec.Designator = desg;
                lEC_Keys.Add(ec);
            }
            FakeKey = new DXF_ElementaryComponent("KEY");
        }

        public SchGroupVisClass(Device.ExCommand cmd, float yp_key, List<string> key_short_name)
        {
            // NOKEYS remains when the command logic is neither Or nor And.
            LogicType = ValbelorComponents.LogicTypes.NOKEYS;
            if (cmd.Logic == Utils.LogicTypes.Or)
            {
                LogicType = ValbelorComponents.LogicTypes.OR;
            }
            if (cmd.Logic == Utils.LogicTypes.And)
            {
                LogicType = ValbelorComponents.LogicTypes.AND;
            }

            lEC_Keys = new List<DXF_ElementaryComponent>();
            lst_BaseLocations = new List<PointF>();
            lst_Points = new List<List<PointF>>();
            lst_BaseInPoints = new List<PointF>();

            for (int i = 0; i < cmd.Keys.Count; i++)
            {
                Device.ExKey ex_key = cmd.Keys[i];
                string key_type = ex_key.Inverted ? "KEYINV" : "KEY";

                DXF_ElementaryComponent ec = new DXF_ElementaryComponent(key_type);

                // Реализую короткие имена ключей вот тут
                string desg = string.Format("SA{0}", ex_key.Num + 1);
                // Here the default name uses the key's own number plus one, not its position: a
                // key with Num 4 is SA5 unless a short name exists at this index.
                if (i < key_short_name.Count)
                {
                    desg = key_short_name[i].ToString();
                }
                ec.Designator = desg;
                lEC_Keys.Add(ec);
            }
            FakeKey = new DXF_ElementaryComponent("KEY");
        }
        public SchGroupVisClass(Device.ExRelay rel, float yp_key, List<string> key_short_name)
        {
            // Same logic mapping and naming as the command constructor, taken from the relay's
            // logic and keys.
            LogicType = ValbelorComponents.LogicTypes.NOKEYS;
            if (rel.Logic == Utils.LogicTypes.Or)
            {
                LogicType = ValbelorComponents.LogicTypes.OR;
            }
            if (rel.Logic == Utils.LogicTypes.And)
            {
                LogicType = ValbelorComponents.LogicTypes.AND;
            }

            lEC_Keys = new List<DXF_ElementaryComponent>();
            lst_BaseLocations = new List<PointF>();
            lst_Points = new List<List<PointF>>();
            lst_BaseInPoints = new List<PointF>();

            for (int i = 0; i < rel.Keys.Count; i++)
            {
                Device.ExKey ex_key = rel.Keys[i];
                string key_type = ex_key.Inverted ? "KEYINV" : "KEY";

                DXF_ElementaryComponent ec = new DXF_ElementaryComponent(key_type);

                // Реализую короткие имена ключей вот тут
                string desg = string.Format("SA{0}", ex_key.Num + 1);
                if (i < key_short_name.Count)
                {
                    desg = key_short_name[i].ToString();
                }
                ec.Designator = desg;
                lEC_Keys.Add(ec);
            }
            FakeKey = new DXF_ElementaryComponent("KEY");
        }

        public void CalcBaseInPoints(int num_columns, float space, float txt_vspace)
        {
            NumColumns = num_columns;
            Space = space;

            float x = space;
            float y = 0;
            if (lEC_Keys.Count > 0)
            {
                // The first row sits at the first key's input height; later rows add a key height
                // plus a gap.
                y = lEC_Keys[0].GetYINDim();
            }
            lst_BaseInPoints.Clear();

            // Zero or negative column counts put all keys in one row, each advancing x by its own
            // width plus the gap.
            if (num_columns <= 0)
            {
                for (int i = 0; i < lEC_Keys.Count; i++)
                {
                    lst_BaseInPoints.Add(new PointF(x, y));
                    x += lEC_Keys[i].Width + space;
                }
            }
            else
            {
                int i = 0;
                while (i < lEC_Keys.Count)
                {
                    // Each row restarts at x = space and takes up to num_columns keys. Example: 3
                    // keys 10 wide, gap 2 and 2 columns give inputs at x 2 and 14 on the first row
                    // and x 2 on the second.
                    x = space;
                    for (int j = 0; j < num_columns; j++)
                    {
                        if ( i < lEC_Keys.Count)
                        {
                            lst_BaseInPoints.Add(new PointF(x, y));
                            x += lEC_Keys[i].Width + space;
                            i++;
                        }
                    }
                    // The row step uses the height of the first key of the next row and is added
                    // only while keys remain.
                    if ( i < lEC_Keys.Count)
                    {
                        y += space + lEC_Keys[i].Height;
                    }
                }
            }

            // These read YINDim and FactWidth left by CalcSize, so CalcSize must run before this
            // method, as SetLocationFromInPoint does.
            InPoint = new PointF(0, YINDim);
            OutPoint = new PointF(FactWidth, InPoint.Y);
        }

        public void SetLocationFromInPoint(PointF in_point,
            int num_columns, float space, float txt_vspace)
        {
            // Сначала расчитаем геометрию набора клавиш

            SizeF recsize = CalcSize(num_columns, space);
            CalcBaseInPoints(num_columns, space, txt_vspace);

            // Shifting up by YINDim puts the group's input line exactly at in_point.Y.
            Location = new PointF(in_point.X, in_point.Y - YINDim);


            // Установим координаты и номера

            for (int i = 0; i < lEC_Keys.Count; i++)
            {
                PointF p = new PointF(lst_BaseInPoints[i].X, lst_BaseInPoints[i].Y);
                // Each local base point is moved by Location so the key's input lands at its
                // layout position in absolute coordinates; its label is then placed above it by
                // txt_vspace.
                p = new PointF(p.X + Location.X, p.Y + Location.Y);
                lEC_Keys[i].SetLocationFromInPoint(p);
                lEC_Keys[i].SetTxtPoint_Top(txt_vspace);
            }

            //Установим набор линий
            CalcListPoint(num_columns, LogicType);
        }

        private PointF PointRecalc(PointF p)
        {
            return new PointF(p.X + Location.X, p.Y + Location.Y);
        }

        // Входная точка
        public PointF GetInPoint()
        {
            return PointRecalc(InPoint);
        }
        // Выходная точка
        public PointF GetOutPoint()
        {
            return PointRecalc(OutPoint);
        }


        public void CalcListPoint(int num_columns, ValbelorComponents.LogicTypes lt)
        {
            lst_Points.Clear();

            if ( lEC_Keys.Count > 0)
            {
                List<PointF> new_line;
                PointF p1, p2, p3;
                // AND wires the keys in series: group input to the first key, each key output to
                // the next key input, and the last key output to the group output.
                if (lt == ValbelorComponents.LogicTypes.AND)
                {
                    // Шина входа ключей
                    new_line = new List<PointF>();

                    p1 = GetInPoint();
                    new_line.Add(p1);

                    p3 = lEC_Keys[0].GetInPoint();
                    // The corner keeps the group input's x and takes the first key's input height,
                    // so the wire runs vertically, then horizontally.
                    p2 = new PointF(p1.X, p3.Y);

                    new_line.Add(p2);
                    new_line.Add(p3);

                    lst_Points.Add(new_line);

                    // Линии входов между ключами
                    for (int i = 0; i < lEC_Keys.Count - 1; i++)
                    {
                        new_line = new List<PointF>();

                        p1 = lEC_Keys[i].GetOutPoint();
                        new_line.Add(p1);

                        // The link drops from key i's output to key i's bottom edge, runs
                        // horizontally to below the next key's input and rises to it, which also
                        // reaches a key that wrapped onto the next row.
                        p2 = new PointF(p1.X, lEC_Keys[i].Location.Y + lEC_Keys[i].Height);

                        p3 = lEC_Keys[i + 1].GetInPoint();

                        PointF p4 = new PointF(p3.X, p2.Y);

                        new_line.Add(p2);
                        new_line.Add(p4);
                        new_line.Add(p3);

                        lst_Points.Add(new_line);
                    }

                    // Линия выхода последнего ключа
                    new_line = new List<PointF>();

                    p1 = lEC_Keys[lEC_Keys.Count - 1].GetOutPoint();
                    new_line.Add(p1);

                    p2 = GetOutPoint();
                    // The last key's output runs horizontally to the group's right edge, then
                    // vertically to the group output.
                    p3 = new PointF(p2.X, p1.Y);

                    new_line.Add(p3);
                    new_line.Add(p2);

                    lst_Points.Add(new_line);
                }
                else if (lt == ValbelorComponents.LogicTypes.OR)
                {
                    // OR is drawn only for one column: each key input hangs from a vertical rail
                    // at the group input x and each output joins a rail at the group output x. For
                    // other column counts, and for logic types other than AND and OR, no lines are
                    // added while keys exist.
                    if (num_columns == 1)
                    {
                        // Входы
                        for (int i = 0; i < lEC_Keys.Count; i++)
                        {
                            new_line = new List<PointF>();

                            new_line.Add(GetInPoint());

                            p2 = lEC_Keys[i].GetInPoint();
                            PointF p4 = new PointF(GetInPoint().X, p2.Y);

                            new_line.Add(p4);
                            new_line.Add(p2);

                            lst_Points.Add(new_line);
                        }

                        // Выходы
                        for (int i = 0; i < lEC_Keys.Count; i++)
                        {
                            new_line = new List<PointF>();

                            p1 = lEC_Keys[i].GetOutPoint();

                            p3 = new PointF(GetOutPoint().X, p1.Y);

                            new_line.Add(p1);
                            new_line.Add(p3);
                            new_line.Add(GetOutPoint());

                            lst_Points.Add(new_line);
                        }
                    }
                }
            } else
            {
                // Для групп ключей маскировок заголовка схемы
                List<PointF> lst = new List<PointF>();
                // With no keys the group is a plain straight wire from input to output.
                lst.Add(GetInPoint());
                lst.Add(GetOutPoint());
                lst_Points.Add(lst);
            }   
        }

        public SizeF CalcSize(int num_columns, float space)
        {
            if (lEC_Keys.Count > 0)
            {
                if (num_columns > 0)
                {
                    // Width takes every key as wide as the first: keys per row times that width
                    // plus one gap per column and one extra. Example: width 10, gap 5 and 1 column
                    // give 20.
                    FactWidth = lEC_Keys[0].Width * num_columns + space * ((float)num_columns + 1);

                    // Rows are the key count divided by columns, rounded up; 5 keys in 2 columns
                    // give 3 rows.
                    int num_rows = (lEC_Keys.Count) % num_columns > 0 ? lEC_Keys.Count / num_columns + 1 : lEC_Keys.Count / num_columns;
                    FactHeight = lEC_Keys[0].Height * num_rows + space * (num_rows - 1);

                    // With an odd row count the input line passes through the middle row's key
                    // input; with an even count it sits at half the height. Example: 3 keys in 1
                    // column, height 20, gap 5 and key input offset 10 give height 70, mid_row 1
                    // and YINDim 25 + 10 = 35.
                    if (num_rows % 2 == 1)
                    {
                        int mid_row = num_rows / 2;
                        YINDim = (lEC_Keys[0].Height + space) * mid_row + lEC_Keys[mid_row].GetYINDim();
                    }
                    else
                    {
                        YINDim = FactHeight / 2;
                    }
                }
                else
                {
                    FactWidth = lEC_Keys[0].Width * lEC_Keys.Count + space * ((float)lEC_Keys.Count + 1);
                    FactHeight = lEC_Keys[0].Height;
                    // Single row: height is one key and the input offset is the key's proportional
                    // offset times its height, truncated to a whole number.
                    YINDim = (int)(lEC_Keys[0].GetYprop() * lEC_Keys[0].Height);
                }
            }
            else
            {
                // An empty group takes the size of one placeholder key with a gap on each side.
                FactWidth = FakeKey.Width + space * 2;
                FactHeight = FakeKey.Height;
                YINDim = (int)(FakeKey.GetYprop()* FakeKey.Height);
            }

            SizeF size = new SizeF(FactWidth, FactHeight);

            return size;
        }

        public float GetYINDim()
        {
            return YINDim;
        }
    }
}
