using System;
using System.Globalization;
using System.Windows.Data;

namespace PointCommon
{
    /// <summary>
    /// 列挙型(表示)を論理型へ変換
    /// </summary>
    public class EnumToBooleanConverterCheckBox : IValueConverter
    {
        /// <summary>
        /// ソースデータ保持 (int)
        /// </summary>
        private int m_logLevel;

        #region IValueConverter メンバ
        /// <summary>
        /// 表示データを b値、コントロール値へ変換
        /// </summary>
        /// <param name="value">ソースのデータ値</param>
        /// <param name="targetType">ターゲットのオブジェクトの型</param>
        /// <param name="parameter">使用するコンバータ パラメータ</param>
        /// <param name="culture">コンバータで使用するカルチャ</param>
        /// <returns>バインディング ターゲットのプロパティ値</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both casts unbox directly to int, so parameter and value must be boxed ints or
            // int-based enum values; a string parameter from XAML throws InvalidCastException.
            int param = (int)parameter;
            // The latest source value is kept so that ConvertBack can toggle one bit of it; one
            // converter instance shared by several checkboxes shares this state.
            m_logLevel = (int)value;

            // (param & m_logLevel) > 0 同じビットが立っているかどうか
            return (0 < ((uint)param & (uint)m_logLevel));
        }

        /// <summary>
        /// ターゲット データを バインディング ソースに変換
        /// </summary>
        /// <param name="value">ターゲットのデータ</param>
        /// <param name="targetType">変換するオブジェクトの型</param>
        /// <param name="parameter">使用するコンバータ パラメータ</param>
        /// <param name="culture">コンバータで使用するカルチャ</param>
        /// <returns>バインディング ソース オブジェクト</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // XOR flips this checkbox's bit. Example: stored 5 and parameter 4 give 1. The code
            // relies on Convert having run first for the current source value.
            m_logLevel ^= (int)parameter;

            // targetType 列挙型
            //            指定した名前または値を持つ指定した列挙型のメンバーに
            //            対する文字列表示を返す
            return Enum.Parse(targetType, m_logLevel.ToString());
        }
        #endregion
    }
}
