/*
 * Input helpers for WinForms text boxes. The KeyPress handlers filter keys by setting e.Handled,
 * which stops the character from reaching the box, and limit input to float, unsigned, signed,
 * IP-address or word characters. The LostFocus handler looks up min, default and max for the box's
 * Tag in SettingsLimitsManager, repairs inconsistent limits with LimitValidCheck and parses the
 * text as the limits' type with TryParseValueAndCheck. When the value is out of range or
 * unreadable it shows a message, restores the default and paints the box tomato; GotFocus paints
 * it white again.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Threading;

using CommClassLib.Device;
using CommClassLib.Device.DevDataTypes;

using System.Drawing;


namespace CommClassLib.Utils
{
    public static class TextUtils
    {

        /// <summary>
        /// sender is used through an 'as TextBox' cast, so attaching these handlers to any other
        /// control makes the cast give null and the property access throw.
        /// </summary>
        public static void textBoxFloatFormat_TextChanged(Object sender,  KeyPressEventArgs e)
        {

            // Both '.' and ',' are rewritten to the current culture's separator so the text later
            // parses with float.TryParse under the same culture; 'e' becomes 'E' so only one
            // exponent letter form appears.
            char dot = Convert.ToChar(Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            char E = 'E';
            if (e.KeyChar == '.' || e.KeyChar == ',') e.KeyChar = dot;

            if (e.KeyChar == 'e' || e.KeyChar == 'E') e.KeyChar = E;
            

            // A second separator or a second E is dropped, e.g. ',' typed into "1.5" under a '.'
            // culture. Minus is dropped when the caret is at the start and the text already begins
            // with '-', or when the caret is elsewhere and the text holds any '-'; so "1E" can
            // take one '-' for the exponent but "-1E" cannot.
            if ((e.KeyChar == dot) && ((sender as TextBox).Text.IndexOf(dot) != -1))
                e.Handled = true;

            else if ((e.KeyChar == E) && ((sender as TextBox).Text.IndexOf(E) != -1))
                e.Handled = true;

            else if (e.KeyChar == '-' && (((sender as TextBox).SelectionStart != 0 && (sender as TextBox).Text.IndexOf('-') != -1) || 
                                          ((sender as TextBox).SelectionStart == 0 && (sender as TextBox).Text.IndexOf('-') == 0))) 
                e.Handled = true;

            else
            {
                // Anything other than control keys, digits, '-', the separator and E is dropped;
                // 'e' has already been turned into 'E' above.
                if (!Char.IsControl(e.KeyChar)
                    && !Char.IsDigit(e.KeyChar)
                    && e.KeyChar != '-'
                    && e.KeyChar != dot 
                    && e.KeyChar != 'e'
                    && e.KeyChar != 'E')
                {
                    e.Handled = true;
                }
            }
        }

        public static void textBoxUNumericFormat_TextChanged(Object sender,  KeyPressEventArgs e)
        {

            // Only digits and control keys such as Backspace pass, so no sign, separator or
            // exponent can be typed.
            if (!Char.IsControl(e.KeyChar)
                && !Char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        public static void textBoxIPaddrFormat_TextChanged(Object sender,  KeyPressEventArgs e)
        {

            // Digits, dots and control keys pass; the dotted form itself is checked later by
            // IpAddrCheecker.
            if (!Char.IsControl(e.KeyChar)
                && !Char.IsDigit(e.KeyChar)
                && e.KeyChar != '.')
            {
                e.Handled = true;
            }
        }

        public static bool IpAddrCheecker(string ip_addr)
        {
            bool finded = true;
            string[] res = ip_addr.Split('.');
            // Exactly four dot-separated parts are required first, because IPAddress.Parse also
            // accepts shorter forms such as "10.1" and IPv6 text; any parse failure then gives
            // false.
            if (res.Length != 4) return false;


            try
            {
                IPAddress.Parse(ip_addr);
            }
            catch
            {
                finded = false;
            }



            return finded;
        }

        public static void textBoxNumericFormat_TextChanged(Object sender, KeyPressEventArgs e)
        {

            // Digits and control keys pass; '-' is never inserted as typed.
            if (!Char.IsControl(e.KeyChar)
          && !Char.IsDigit(e.KeyChar) && e.KeyChar != '-')
            {
                e.Handled = true;
            }

            else if (e.KeyChar == '-')
            {
                // '-' toggles the sign: every '-' in the text is removed if one exists, otherwise
                // one is put at the front, e.g. "12" becomes "-12" and a second press gives "12"
                // again.
                if ((sender as TextBox).Text.IndexOf('-') != -1)
                {
                    (sender as TextBox).Text = (sender as TextBox).Text.Replace("-",string.Empty);
                }
                else
                {
                    (sender as TextBox).Text = '-' + (sender as TextBox).Text;
                }
                   

                  
                // The key itself is swallowed since the sign has already been applied to Text.
                e.Handled = true;

            }


        }
        public static void textBoxWordsFormat_TextChanged(Object sender,  KeyPressEventArgs e)
        {

            // Letters of any script, '-' and control keys pass; digits and spaces are dropped.
            if (!Char.IsControl(e.KeyChar)
                && !Char.IsLetter(e.KeyChar) && e.KeyChar != '-')
            {
                e.Handled = true;
            }
        }



        public static void textBoxLimitsCheck_LostFocus(object sender, EventArgs e)
        {

            // Boxes without a Tag are not checked.
            if ((sender as TextBox).Tag != null)
            {
                // The limits key is the PoleIdentity of an IdentityStruct tag, or the tag object
                // itself otherwise.
                Object tag = (sender as TextBox).Tag is IdentityStruct ? ((IdentityStruct)(sender as TextBox).Tag).PoleIdentity : (sender as TextBox).Tag ;
                SettingsLimitsManager limits_manager = SettingsLimitsManager.Instance;

                Object max = limits_manager.GetMax(tag);
                Object min = limits_manager.GetMin(tag);
                Object def = limits_manager.GetDef(tag);

                // If any of the three limits is missing, the value is left as typed and the colour
                // unchanged.
                if ((max != null) && (def != null) && (min != null)) 
                { 
                    value_check_state_enum valid = (value_check_state_enum)value_check_state_enum.invalid;
                    // Passed by ref so the repaired limits are the ones used for the range check,
                    // the message text and the reset to the default.
                    LimitValidCheck(ref min, ref def, ref max);

                    valid = TryParseValueAndCheck((sender as TextBox).Text, min, max);

                    switch (valid)
                    {
                        case value_check_state_enum.valid:
                            (sender as TextBox).BackColor = System.Drawing.Color.White;
                            break;

                        case value_check_state_enum.less_than_min:
                            // For each failing case a message shows the range, the text goes back
                            // to the default and the box turns tomato until GotFocus makes it
                            // white.
                            MessageBox.Show("Значение параметра меньше минимально допустимого значения. Значение должно лежать в диапазоне от " + min.ToString() + " до " + max.ToString());
                            (sender as TextBox).Text = def.ToString();
                            (sender as TextBox).BackColor = System.Drawing.Color.Tomato;
                            break;

                        case value_check_state_enum.larger_than_max:
                            MessageBox.Show("Превышено максимальное значение параметра. Значение должно лежать в диапазоне от " + min.ToString() + " до " + max.ToString());
                            (sender as TextBox).Text = def.ToString();
                            (sender as TextBox).BackColor = System.Drawing.Color.Tomato;
                            break;

                        case value_check_state_enum.invalid:
                            MessageBox.Show("Неверный ввод параметра. Значение должно лежать в диапазоне от " + min.ToString() + " до " + max.ToString());
                            (sender as TextBox).Text = def.ToString();
                            (sender as TextBox).BackColor = System.Drawing.Color.Tomato;
                            break;


                    }
                    
                }
            }
        }

        private static value_check_state_enum TryParseValueAndCheck(String s, Object min, Object max)
        {
            // The parse type is chosen by the runtime type of min; for any type not listed here,
            // such as long or double, the result stays invalid.
            value_check_state_enum ret = value_check_state_enum.invalid;
            if (min.GetType() == (typeof(sbyte)))
            {
                sbyte result = 0;
                // A string that does not parse as the exact type is invalid, so "300" for a byte
                // range or "-1" for an unsigned one never reaches the range check.
                if (sbyte.TryParse(s, out result))
                {
                    if (result > (sbyte)max) ret = value_check_state_enum.larger_than_max;
                    else if (result < (sbyte)min) ret = value_check_state_enum.less_than_min;
                    else ret = value_check_state_enum.valid;

                }
            }
            else if (min.GetType() == (typeof(byte)))
            {
                byte result = 0;
                if (byte.TryParse(s, out result))
                {
                    if (result > (byte)max) ret = value_check_state_enum.larger_than_max;
                    else if (result < (byte)min) ret = value_check_state_enum.less_than_min;
                    else ret = value_check_state_enum.valid;

                }
            }
            else if (min.GetType() == (typeof(short)))
            {
                short result = 0;
                if (short.TryParse(s, out result))
                {
                    // Example: min (short)10, max (short)20: "25" gives larger_than_max, "5"
                    // less_than_min and "15" valid; the bounds themselves are valid.
                    if (result > (short)max) ret = value_check_state_enum.larger_than_max;
                    else if (result < (short)min) ret = value_check_state_enum.less_than_min;
                    else ret = value_check_state_enum.valid;
                }
            }
            else if (min.GetType() == (typeof(ushort)))
            {
                ushort result = 0;
                if (ushort.TryParse(s, out result))
                {
                    if (result > (ushort)max) ret = value_check_state_enum.larger_than_max;
                    else if (result < (ushort)min) ret = value_check_state_enum.less_than_min;
                    else ret = value_check_state_enum.valid;
                }
            }
            else if (min.GetType() == (typeof(int)))
            {
                int result = 0;
                if (int.TryParse(s, out result))
                {
                    if (result > (int)max) ret = value_check_state_enum.larger_than_max;
                    else if (result < (int)min) ret = value_check_state_enum.less_than_min;
                    else ret = value_check_state_enum.valid;
                }
            }
            else if (min.GetType() == (typeof(uint)))
            {
                uint result = 0;
                if (uint.TryParse(s, out result))
                {
                    if (result > (uint)max) ret = value_check_state_enum.larger_than_max;
                    else if (result < (uint)min) ret = value_check_state_enum.less_than_min;
                    else ret = value_check_state_enum.valid;
                }
            }
            if (min.GetType() == (typeof(float)))
            {
                float result = 0;
                // float.TryParse uses the current culture, matching the separator
                // textBoxFloatFormat_TextChanged puts in.
                if (float.TryParse(s, out result))
                {
                    if (result > (float)max) ret = value_check_state_enum.larger_than_max;
                    else if (result < (float)min) ret = value_check_state_enum.less_than_min;
                    else ret = value_check_state_enum.valid;
                }
            }

            return ret;
        }

        private static void LimitValidCheck(ref Object min, ref Object def, ref Object max)
        {
            // Starts as uncorrect, so any set not proven consistent below is replaced by the full
            // range of max's type.
            limits_check_enum ret = limits_check_enum.uncorrect;
            // Only the listed numeric types and byte arrays are checked; limits of any other type
            // are left as given.
            if (max.GetType() == (typeof(byte)))
            {
                // Limits count as correct only when all three share max's type, min is strictly
                // below max, and def lies within [min, max].
                if ((max.GetType() == min.GetType()) && (max.GetType() == def.GetType()))
                {

                    if ((((byte)min < (byte)max) && ((byte)def <= (byte)max) && (!((byte)def < (byte)min))))
                    {
                        ret = limits_check_enum.correct;
                    }

                }
                if (ret == limits_check_enum.uncorrect)
                {
                    // Fallback range with the default at the minimum; e.g. byte min 10, def 5, max
                    // 20 fails because def < min and becomes 0, 0, 255.
                    min = (byte)0;
                    def = (byte)0;
                    max = (byte)255;
                }
            }
            else if ((max.GetType() == typeof(float)))
            {
                if ((max.GetType() == min.GetType()) && (max.GetType() == def.GetType()))
                {
                    if ((((float)min < (float)max) && ((float)def <= (float)max) && ((float)def >= (float)min)))
                    {
                        ret = limits_check_enum.correct;
                    }
                }
                if (ret == limits_check_enum.uncorrect)
                {
                    // For float the fallback spans from float.MinValue to float.MaxValue.
                    min = float.MinValue;
                    def = float.MinValue;
                    max = float.MaxValue;
                }
            }
            else if ((max.GetType() == typeof(short)))
            {
                if ((max.GetType() == min.GetType()) && (max.GetType() == def.GetType()))
                {
                    if ((((short)min < (short)max) && ((short)def <= (short)max) && (!((short)def < (short)min))))
                    {
                        ret = limits_check_enum.correct;
                    }
                }
                if (ret == limits_check_enum.uncorrect)
                {
                    min = (short)-32768;
                    def = (short)-32768;
                    max = (short)32767;
                }
            }
            else if ((max.GetType() == typeof(int)))
            {
                if ((max.GetType() == min.GetType()) && (max.GetType() == def.GetType()))
                {
                    if ((((int)min < (int)max) && ((int)def <= (int)max) && (!((int)def < (int)min))))
                    {
                        ret = limits_check_enum.correct;
                    }
                }
                if (ret == limits_check_enum.uncorrect)
                {
                    min = (int)-2147483648;
                    def = (int)-2147483648;
                    max = (int)2147483647;
                }
            }
            else if ((max.GetType() == typeof(ushort)))
            {
                if ((max.GetType() == min.GetType()) && (max.GetType() == def.GetType()))
                {
                    if ((((ushort)min < (ushort)max) && ((ushort)def <= (ushort)max) && (!((ushort)def < (ushort)min))))
                    {
                        ret = limits_check_enum.correct;
                    }
                }
                if (ret == limits_check_enum.uncorrect)
                {
                    min = (ushort)0;
                    def = (ushort)0;
                    max = (ushort)65535;
                }
            }
            else if ((max.GetType() == typeof(uint)))
            {
                if ((max.GetType() == min.GetType()) && (max.GetType() == def.GetType()))
                {
                    if ((((uint)min < (uint)max) && ((uint)def <= (uint)max) && (!((uint)def < (uint)min))))
                    {
                        ret = limits_check_enum.correct;
                    }
                }
                if (ret == limits_check_enum.uncorrect)
                {
                    min = (uint)0;
                    def = (uint)0;
                    max = (uint)4294967295;
                }
            }

            else if ((max.GetType() == typeof(sbyte)))
            {
                if ((max.GetType() == min.GetType()) && (max.GetType() == def.GetType()))
                {
                    if ((((sbyte)min < (sbyte)max) && ((sbyte)def <= (sbyte)max) && (!((sbyte)def < (sbyte)min))))
                    {
                        ret = limits_check_enum.correct;
                    }
                }
                if (ret == limits_check_enum.uncorrect)
                {
                    min = (sbyte)-128;
                    def = (sbyte)-128;
                    max = (sbyte)127;
                }
            }
            else if ((max.GetType() == typeof(byte[])))
            {
                // Byte arrays are reduced to their first element, so after this branch all three
                // limits are boxed bytes and TryParseValueAndCheck takes its byte path; an empty
                // array gives the full byte range.
                if ((max.GetType() == min.GetType()) && (max.GetType() == def.GetType()) && (((byte[])max).Length !=0) && ((byte[])min).Length !=0 && ((byte[])def).Length !=0)
                {

                    max = ((byte[])max)[0];
                    min = ((byte[])min)[0];
                    def = ((byte[])def)[0];

                    if ((((byte)min < (byte)max) && ((byte)def <= (byte)max) && (!((byte)def < (byte)min))))
                    {
                        ret = limits_check_enum.correct;
                    }
                    
                }
                if (ret == limits_check_enum.uncorrect)
                {
                    min = (byte)0;
                    def = (byte)0;
                    max = (byte)255;
                }
            }
        }


        public static void textBoxLimitsCheck_GotFocus(object sender, EventArgs e)
        {
            (sender as TextBox).BackColor = System.Drawing.Color.White;
        }

        /// <summary>
        /// Result of the consistency test in LimitValidCheck.
        /// </summary>
        private enum limits_check_enum
        {
            correct = 0,
            uncorrect,
        }

        /// <summary>
        /// Outcome of TryParseValueAndCheck; invalid covers unparseable text and unsupported limit
        /// types.
        /// </summary>
        private enum value_check_state_enum
        {
            valid = 0,
            less_than_min,
            larger_than_max,
            invalid
        }
    }

}
