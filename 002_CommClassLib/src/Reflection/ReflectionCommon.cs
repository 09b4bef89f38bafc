/*
 * Uses reflection to list the described public fields of settings objects as text rows, to write
 * parsed text back into a field chosen by its description, and to compare two objects field by
 * field while skipping fields flagged as ignored. SetValueByFieldName finds a field by its
 * description, parses the text with ParseValueFromValueString and sets either the whole field or
 * one array element. GetValuesWithDescription walks the fields and flattens nested structs and
 * struct arrays, using GetArrayValuesWithDescription for the latter. AreObjectsEqual and
 * AreNotArrayObjectsEqual call each other to descend through arrays, structs and class fields, and
 * GetIgnoreFieldsWhenCompare supplies the field names they skip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

using CommClassLib.Utils;

namespace CommClassLib.Reflection
{
	public class ReflectionCommon
	{
		/// <summary>
		/// Returns the name of the first public instance method, in reflection order, that carries
		/// an attribute whose Match accepts _attr, or String.Empty when none does; _obj takes no
		/// part in the search.
		/// </summary>
		public static string GetMethodNameByAttr(Type _obj_type, object _obj, Attribute _attr)
		{
			MethodInfo[] mis = _obj_type.GetMethods(BindingFlags.Public | BindingFlags.Instance);

			foreach (MethodInfo mi in mis)
			{
				var attrs = mi.GetCustomAttributes(true);
				if (attrs.Length != 0)
				{
					// Attribute.Match falls back to Equals unless the attribute type overrides it,
					// so by default the attribute must be equal to _attr, not just of the same
					// type.
					object attr = Array.Find(attrs, x => (x as Attribute).Match(_attr));
					if (attr != null)
					{
						return mi.Name;
					}
				}
			}
			return String.Empty;
		}
		/// <summary>
		/// Returns a boxed value only for the eight integer and bool types handled here; any other
		/// type, or text TryParse rejects, gives null. For example, "300" with byte overflows and
		/// returns null, which callers treat as nothing to set.
		/// </summary>
		private static object ParseValueFromValueString(Type _generic_type, string _value_string)
		{
			#region Привидение описания типа к типу переменной
			//==================================================
			if (_generic_type == typeof(byte))
			{
				byte val = 0;
				if (byte.TryParse(_value_string, out val))
				{
					return val;
				}
			}
			if (_generic_type == typeof(UInt16))
			{
				UInt16 val = 0;
				if (UInt16.TryParse(_value_string, out val))
				{
					return val;
				}
			}
			if (_generic_type == typeof(UInt32))
			{
				UInt32 val = 0;
				if (UInt32.TryParse(_value_string, out val))
				{
					return val;
				}
			}
			if (_generic_type == typeof(UInt64))
			{
				UInt64 val = 0;
				if (UInt64.TryParse(_value_string, out val))
				{
					return val;
				}
			}
			if (_generic_type == typeof(Int16))
			{
				Int16 val = 0;
				if (Int16.TryParse(_value_string, out val))
				{
					return val;
				}
			}
			if (_generic_type == typeof(Int32))
			{
				Int32 val = 0;
				if (Int32.TryParse(_value_string, out val))
				{
					return val;
				}
			}
			if (_generic_type == typeof(Int64))
			{
				Int64 val = 0;
				if (Int64.TryParse(_value_string, out val))
				{
					return val;
				}
			}
			if (_generic_type == typeof(bool))
			{
				bool val = false;
				if (bool.TryParse(_value_string, out val))
				{
					return val;
				}
			}
			#endregion
			return null;
		}
		/// <summary>
		/// Keeps every digit in order, wherever it stands, so "item 1 of 2" gives "12"; text with
		/// no digits gives an empty string.
		/// </summary>
		private static string GetIndexFromStr(string _value_desc)
		{
			char[] chars = _value_desc.ToCharArray();
			string retval = string.Empty;

			foreach (char c in chars)
			{
				if (Char.IsDigit(c))
				{
					retval += c.ToString();
				}
			}
			return retval;
		}
		/// <summary>
		/// Sets the first public instance field whose attrFieldDescription text is contained in
		/// _value_desc and returns true only if a value was written. _obj is passed by ref so that
		/// a struct T, boxed below, can be copied back into the caller's variable.
		/// </summary>
		public static bool SetValueByFieldName<T>(string _value_desc, string _value_string, ref T _obj)
		{
			if (_obj == null) return false;

			FieldInfo[] fis = _obj.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);

			foreach (FieldInfo fi in fis)
			{
				var attrs = fi.GetCustomAttributes(true);
				if (attrs.Length == 0) continue;

				object attr = Array.Find(attrs, x => x.GetType() == typeof(attrFieldDescription));
				if (attr == null) continue;

				// This is a substring test, not equality, so a description that is part of a
				// longer one can match the wrong field if that field comes first.
				if (_value_desc.Contains((attr as attrFieldDescription).GetDescription()))
				{
					object value = null;

					if (fi.FieldType.IsArray)
					{
						System.Array arr_val = fi.GetValue(_obj) as System.Array;

						int index = 0;
						try
						{
							// The digits in the description are a 1-based element number: "Delay
							// 3" gives index 2. With no digits at all the conversion throws and
							// the method returns false.
							index = Convert.ToInt32(GetIndexFromStr(_value_desc)) - 1;
						}
						catch (Exception)
						{
							return false;
						}

						Type generic_type = arr_val.GetType().GetElementType();

						object generic_val = ParseValueFromValueString(generic_type, _value_string);
						if (generic_val != null)
						{
							// The array is the same instance the field holds, so writing the
							// element updates the object directly; an index outside the array
							// throws out of this method.
							arr_val.SetValue(generic_val, index);
							value = arr_val;
							return true;
						}
					}
					else
					{
						value = ParseValueFromValueString(fi.FieldType, _value_string);
					}

					// A failed parse leaves value null, so the search continues with later fields
					// instead of returning false at once.
					if (value != null)
					{
						// For a struct T the boxed copy is what gets changed; assigning it back to
						// _obj is what makes the change visible to the caller.
						object obj = _obj;
						fi.SetValue(obj, value);
						_obj = (T)obj;
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Each row label becomes "prefix-&gt;label[i]", where i is the row's position in the
		/// returned list, not a field index. For example, prefix "Ch[0]" and row "Gain" at position
		/// 1 give "Ch[0]-&gt;Gain[1]".
		/// </summary>
		private static List<string[]> GetArrayValuesWithDescription(string _prefix, Type _type, object _obj)
		{
			List<string[]> _vals = GetValuesWithDescription(_type, _obj);
			if (_vals != null && _vals.Count > 0)
			{
				for (int i = 0; i < _vals.Count; i++)
				{
					if (_vals[i] != null && _vals[i].Length > 0)
					{
						string oldStr = _vals[i][0];
						_vals[i][0] = _prefix + "->" + oldStr + "[" + i + "]";
					}
				}
			}

			return _vals;
		}
		/// <summary>
		/// Builds rows for each public field of _type that has an attrFieldDescription attribute,
		/// reading the values from _obj. Only the first such attribute of a field is used, because
		/// of the break at the end. Array elements each give a row, nested structs are flattened,
		/// and other value types give a label-and-value pair. Reference-type fields that are
		/// neither arrays nor structs, such as strings, give no row.
		/// </summary>
		public static List<string[]> GetValuesWithDescription(Type _type, object _obj)
		{
			List<string[]> retval_lst = new List<string[]>();
			FieldInfo[] fis = _type.GetFields();

			foreach (FieldInfo fi in fis)
			{
				var attrs = fi.GetCustomAttributes(true);
				if (attrs.Length == 0) continue;

				for (int i = 0; i < attrs.Length; i++)
				{
					if (attrs[i].GetType() == typeof(attrFieldDescription))
					{
						attrFieldDescription attrDesc = attrs[i] as attrFieldDescription;

						#region Для элементов массива
						if (fi.FieldType.IsArray)
						{
							System.Array arr_val = fi.GetValue(_obj) as System.Array;

							// Leaves the attribute loop, so a null array field adds no rows.
							if (arr_val == null) break;

							bool isAdded = false;

							for (int j = 0; j < arr_val.Length; j++)
							{
								var val = arr_val.GetValue(j);
								
								// Elements that are structs are expanded recursively, with a label
								// "description[j]" as their prefix.
								if (IsStruct(val.GetType()))
								{
									List<string[]> list_val = GetArrayValuesWithDescription(attrDesc.GetDescription() + "[" + j + "]", val.GetType(), val);
									retval_lst.AddRange(list_val);
								}
								else
								{
									// The slots are label, value and block address; the third slot
									// stays null unless one of the address cases below fills it.
									string[] retval = new string[3];
									retval[0] = attrDesc.GetDescription();
									switch (retval[0])
									{
										case "Битовая маска исполнения ПА":
											// Each byte covers eight mask bits: j = 0 gives
											// "1.<description>1 .. 8" and j = 2 gives
											// "3.<description>17 .. 24".
											retval[0] = (j + 1) + "." + attrDesc.GetDescription() + (8 * j + 1) + " .. " + (8 * j + 8);
											retval[1] = arr_val.GetValue(j).ToString();
											break;
										case "Задержка фиксации, ПА":
										case "Период блокировки, ПА":
										case "Задержка на выключение, реле":
										case "Задержка на включение, реле":
										case "Задержка фиксации, вход":
										case "Период блокировки, вход":
										case "Порог ПА":
										case "Приоритет, ПА":
										case "Длительность, ПА":
											// Elements are numbered from 1, so j = 0 is labelled
											// "№1".
											retval[0] = attrDesc.GetDescription() + " №" + (j + 1);
											retval[1] = arr_val.GetValue(j).ToString();
											break;
										case "Ошибок за 1000сек":
											// isAdded is declared for each field, so only the
											// first element of this array is labelled as current
											// and every later one as previous.
											retval[0] = (isAdded) ? retval[0] + " (Предыдущие)" : retval[0] + " (Текущие)";
											retval[1] = arr_val.GetValue(j).ToString();
											isAdded = true;
											break;
										default:
											byte num = 0;

											// In the address cases below, the group suffix is cut
											// from the label and a block number is computed as
											// base plus j. It is written to the third slot as its
											// Addr2String text followed by "(#n)".
											retval[1] = arr_val.GetValue(j).ToString();

											switch (retval[0])
											{
												case "Всего пакетов передано от мастера к МУ":
													retval[0] = "Всего пакетов передано от мастера к ";
													// This group adds an extra 1, so j = 0 gives 35,
													// while the other groups start at 18, 50, 66 and 81.
													// Convert.ToByte throws if a sum exceeds 255.
													num = Convert.ToByte(34 + j + 1);
													retval[2] = num.Addr2String() + " (#" + num + ")";
													break;
												case "Всего пакетов передано от мастера к МИР":
													retval[0] = "Всего пакетов передано от мастера к ";
													num = Convert.ToByte(18 + j);
													retval[2] = num.Addr2String() + " (#" + num + ")";
													break;
												case "Всего пакетов передано от мастера к RX":
													retval[0] = "Всего пакетов передано от мастера к ";
													num = Convert.ToByte(50 + j);
													retval[2] = num.Addr2String() + " (#" + num + ")";
													break;
												case "Всего пакетов передано от мастера к common":
													retval[0] = "Всего пакетов передано от мастера к ";
													num = Convert.ToByte(66 + j);
													retval[2] = num.Addr2String() + " (#" + num + ")";
													break;
												case "Всего пакетов передано от мастера к ccm":
													retval[0] = "Всего пакетов передано от мастера к ";
													num = Convert.ToByte(81 + j);
													retval[2] = num.Addr2String() + " (#" + num + ")";
													break;
												case "Счетчик неответов на запросы мастера для МУ":
													retval[0] = "Счетчик неответов на запросы мастера для ";
													num = Convert.ToByte(34 + j + 1);
													retval[2] = num.Addr2String() + " (#" + num + ")";
													break;
												case "Счетчик неответов на запросы мастера для МИР":
													retval[0] = "Счетчик неответов на запросы мастера для ";
													num = Convert.ToByte(18 + j);
													retval[2] = num.Addr2String() + " (#" + num + ")";
													break;
												case "Счетчик неответов на запросы мастера для RX":
													retval[0] = "Счетчик неответов на запросы мастера для ";
													num = Convert.ToByte(50 + j);
													retval[2] = num.Addr2String() + " (#" + num + ")";
													break;
												case "Счетчик неответов на запросы мастера для common":
													retval[0] = "Счетчик неответов на запросы мастера для ";
													num = Convert.ToByte(66 + j);
													retval[2] = num.Addr2String() + " (#" + num + ")";
													break;
												case "Счетчик неответов на запросы мастера для ccm":
													retval[0] = "Счетчик неответов на запросы мастера для ";
													num = Convert.ToByte(81 + j);
													retval[2] = num.Addr2String() + " (#" + num + ")";
													break;
												case "Cчетчик неответов из миллиона запросов по номерам блоков МУ":
													retval[0] = "Cчетчик неответов из миллиона запросов по номерам блоков ";
													num = Convert.ToByte(34 + j + 1);
													retval[2] = num.Addr2String() + "(#" + num + ")";
													break;
												case "Cчетчик неответов из миллиона запросов по номерам блоков МИР":
													retval[0] = "Cчетчик неответов из миллиона запросов по номерам блоков ";
													num = Convert.ToByte(18 + j);
													retval[2] = num.Addr2String() + " (#" + num + ")";
													break;
												case "Cчетчик неответов из миллиона запросов по номерам блоков RX":
													retval[0] = "Cчетчик неответов из миллиона запросов по номерам блоков ";
													num = Convert.ToByte(50 + j);
													retval[2] = num.Addr2String() + " (#" + num + ")";
													break;
												case "Cчетчик неответов из миллиона запросов по номерам блоков common":
													retval[0] = "Cчетчик неответов из миллиона запросов по номерам блоков ";
													num = Convert.ToByte(66 + j);
													retval[2] = num.Addr2String() + " (#" + num + ")";
													break;
												case "Cчетчик неответов из миллиона запросов по номерам блоков ccm":
													retval[0] = "Cчетчик неответов из миллиона запросов по номерам блоков ";
													num = Convert.ToByte(81 + j);
													retval[2] = num.Addr2String() + " (#" + num + ")";
													break;
												default:
													// Any other description keeps its plain label and
													// value and gets no address.
													retval[0] = attrDesc.GetDescription();
													retval[1] = arr_val.GetValue(j).ToString();
													break;
											}
											break;
									}
									retval_lst.Add(retval);
								}
							}
						}
						#endregion
						else if (IsStruct(fi.FieldType))
						{
							// Fields of a nested struct are added without a prefix, so their
							// labels appear as if they belonged to the outer type.
							List<string[]> _list = GetValuesWithDescription(fi.FieldType, fi.GetValue(_obj));
							retval_lst.AddRange(_list);
						}
						else
						{
							if (fi.FieldType.IsValueType)
							{
								string[] retval = new string[2];
								retval[0] = attrDesc.GetDescription();
								retval[1] = fi.GetValue(_obj).ToString();

								retval_lst.Add(retval);
							}
						}
						break;
					}
				}
			}

			return retval_lst;
		}
		/// <summary>
		/// Collects the names of public fields whose attrFieldIgnoreWhenCompare reports
		/// isNotCountWhenCompare as true. The comparisons match by name only, so a field with the
		/// same name in a nested type is skipped as well.
		/// </summary>
		public static List<string> GetIgnoreFieldsWhenCompare(Type _type)
		{
			List<string> retval_lst = new List<string>();
			FieldInfo[] fis = _type.GetFields();

			foreach (FieldInfo fi in fis)
			{
				var attrs = fi.GetCustomAttributes(true);
				if (attrs.Length == 0) continue;

				object attr = Array.Find(attrs, x => x.GetType() == typeof(attrFieldIgnoreWhenCompare));
				if (attr == null) continue;

				attrFieldIgnoreWhenCompare attr_ignore = attr as attrFieldIgnoreWhenCompare;
				if (attr_ignore.isNotCountWhenCompare() == true)
				{
					retval_lst.Add(fi.Name);
				}
			}
			return retval_lst;
		}

		#region Cравнение структур
		/// <summary>
		/// Проверяет тип объекта на то, является ли он структурой данных
		/// </summary>
		/// <param name="type">Тип</param>
		///<returns> Возвращает True если является </returns>
		public static bool IsStruct(Type type)
		{
			// Any non-primitive value type outside the System namespaces counts as a struct,
			// including enums declared in the application, while DateTime and decimal do not.
			return type.IsValueType && !type.IsPrimitive
				&& type.Namespace != null && type.Namespace != "System" && !type.Namespace.StartsWith("System.");
		}
		/// <summary>
		/// Compares two non-array objects. Directly comparable types that are not structs go to
		/// AreValuesEqual; otherwise every public instance field not in ignoreList is checked, and
		/// struct and class fields recurse through AreObjectsEqual. The field loop does not stop at
		/// the first mismatch, and the field list is read from objectA's type.
		/// </summary>
		private static bool AreNotArrayObjectsEqual<T>(T objectA, T objectB, List<string> ignoreList)
		{
			bool bValid;

			if ((objectA != null) && (objectB != null))
			{
				Type type = objectA.GetType();
				bValid = true;

				if (CanDirectlyCompare(type) && !IsStruct(type))
				{
					if (!AreValuesEqual(objectA, objectB))
					{
						bValid = false;
					}
				}
				else
				{
					foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
					{
						if (ignoreList.Contains(field.Name)) continue;

						object valueA = field.GetValue(objectA);
						object valueB = field.GetValue(objectB);

						if (CanDirectlyCompare(field.FieldType))
						{
							if (IsStruct(field.FieldType))
							{
								if (!AreObjectsEqual(field.GetValue(objectA), field.GetValue(objectB), ignoreList))
								{
									bValid = false;
								}
							}
							else
							{
								if (!AreValuesEqual(valueA, valueB))
								{
									bValid = false;
								}
							}
						}
						else if (field.FieldType.IsClass)
						{
							if (!AreObjectsEqual(field.GetValue(objectA), field.GetValue(objectB), ignoreList))
							{
								bValid = false;
							}
						}
						else
						{
							// A field type that is neither a value type, a class nor IComparable,
							// such as an interface type, always counts as unequal.
							bValid = false;
						}
					}
				}
			}
			else
				bValid = Object.Equals(objectA, objectB);
			return bValid;
		}
		/// <summary>
		/// True for arrays, for System.Array and for any type that has a public ToArray method,
		/// such as List&lt;T&gt;.
		/// </summary>
		static bool isArrayOrSupportsToArrayMethod(Type _type)
		{
			bool is_array = false;

			MethodInfo mi_to_array = _type.GetMethod("ToArray");
			if (mi_to_array != null)
			{
				is_array = true;
			}
			if (_type.IsArray || _type == typeof(System.Array))
			{
				is_array = true;
			}

			return is_array;
		}
		/// <summary>
		/// Returns the ToArray result when it is an array, or the object itself when it already is
		/// one. An exception from ToArray is ignored and leaves null.
		/// </summary>
		private static Array RepresentObjectAsArray(Type _type, object _obj)
		{
			Array retval = null;

			MethodInfo mi_to_array = _type.GetMethod("ToArray");
			if (mi_to_array != null)
			{
				try
				{
					retval = mi_to_array.Invoke(_obj, null) as Array;
				}
				catch (Exception)
				{	}
			}
			if (_type.IsArray || _type == typeof(Array))
			{
				retval = _obj as Array;
			}

			return retval;
		}
		/// <summary>
		/// Two nulls are equal and a single null is not, through Object.Equals; different runtime
		/// types are always unequal. For array-like values, lengths must match and the elements are
		/// compared in order until the first mismatch. For example, lists {1,2} and {1,3} become
		/// int arrays, and at i = 1 AreValuesEqual(2,3) returns false.
		/// </summary>
		public static bool AreObjectsEqual<T>(T objectA, T objectB, List<string> ignoreList)
		{
			bool bValid = true;

			if (objectA != null && objectB != null)
			{
				if (objectA.GetType() != objectB.GetType())
				{
					return false;
				}
				Type type = objectA.GetType();

				if (isArrayOrSupportsToArrayMethod(type))
				{
					Array arrayA = RepresentObjectAsArray(type, objectA);
					Array arrayB = RepresentObjectAsArray(type, objectB);

					// A failed conversion or a length difference means unequal; two empty arrays
					// are equal because the loop never runs.
					if (arrayA != null && arrayB != null && arrayA.Length == arrayB.Length)
					{
						for (int i = 0; i < arrayA.Length; i++)
						{
							Type type_elem = arrayA.GetType().GetElementType();

							object valueA = arrayA.GetValue(i);
							object valueB = arrayB.GetValue(i);

							// Elements that are themselves arrays or lists are compared by
							// recursing through this method.
							if (isArrayOrSupportsToArrayMethod(type_elem))
							{ 
								bValid = AreObjectsEqual(RepresentObjectAsArray(type_elem, valueA), RepresentObjectAsArray(type_elem, valueB), ignoreList);
							}
							else
							{
								bValid = AreNotArrayObjectsEqual(valueA, valueB, ignoreList);
							}

							if (!bValid)
							{
								break;
							}
						}
					}
					else 
					{
						return false;
					}
				}
				else
				{
					bValid = AreNotArrayObjectsEqual(objectA, objectB, ignoreList);
				}
			}
			else
				bValid = Object.Equals(objectA, objectB);
			return bValid;
		}
		static bool CanDirectlyCompare(Type type)
		{
			// Every value type passes this check, so callers test IsStruct separately to compare
			// structs field by field instead of by value.
			return typeof(IComparable).IsAssignableFrom(type) || type.IsPrimitive || type.IsValueType;
		}
		/// <summary>
		/// Both CompareTo and Equals must agree for a match, and two nulls match. Boxed values of
		/// different types, such as int and long, make int's CompareTo throw ArgumentException.
		/// </summary>
		public static bool AreValuesEqual(object valueA, object valueB)
		{
			bool bValid;

			IComparable selfValueComparer = valueA as IComparable;

			if ((valueA == null && valueB != null) || (valueA != null && valueB == null))
				bValid = false; // One of the values is null
			else if (selfValueComparer != null && selfValueComparer.CompareTo(valueB) != 0)
				bValid = false; // The comparison using IComparable failed
			else if (!Object.Equals(valueA, valueB))
				bValid = false; // The comparison using Equals failed
			else
				bValid = true; // Match

			return bValid;
		}
		#endregion
	}
}
