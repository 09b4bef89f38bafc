using System;

using CommClassLib.Utils;

namespace CommClassLib.ViewManager
{
    /// <summary>
    /// Ключ формы в ViewManager: назначение, имя и тип формы.
    /// Структура: List.Find возвращает ключ по умолчанию с назначением none,
    /// а равенство ключей - равенство всех трёх полей.
    /// </summary>
    public struct ViewManFormKeyInfo
    {
        public t_view_man_form_designation _des;
        public string _name;
        public Type _type;

        public ViewManFormKeyInfo(t_view_man_form_designation des, string name, Type type)
        {
            _des = des;
            _name = name;
            _type = type;
        }
    }
}
