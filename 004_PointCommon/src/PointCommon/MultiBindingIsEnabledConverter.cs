using System;
using System.Globalization;
using System.Windows.Data;

namespace PointCommon
{
    /// <summary>
    /// 複数項目をチェックして、有効無効を再設定する
    /// </summary>
    public class MultiBindingIsEnabledConverter : IMultiValueConverter
    {
        #region IMultiValueConverter メンバ
        /// <summary>
        /// 複数項目をチェックして、有効無効を再設定する
        /// </summary>
        /// <param name="values">リストで項目が保持されている</param>
        /// <param name="targetType">ターゲットのオブジェクトの型</param>
        /// <param name="parameter">使用するコンバータ パラメータ</param>
        /// <param name="culture">コンバータで使用するカルチャ</param>
        /// <returns>バインディング ターゲットのプロパティ値</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Only bool entries count. A null, an unset value or an entry of another type is
            // skipped, so it never disables the control.
            foreach (var val in values)
            {
                // 指定した型がインスタンスか調べる is キーワード
                if ((val is bool) && (true != (bool)val))
                {
                    // The first false ends the loop, so the control is enabled only if no bound
                    // flag is false.
                    return false;
                }
            }

            // An empty values array also gives true.
            return true;
        }

        /// <summary>
        /// ターゲット データを バインディング ソースに変換
        /// </summary>
        /// <param name="value">ターゲットのデータ</param>
        /// <param name="targetTypes">バインディング元の型の配列</param>
        /// <param name="parameter">使用するコンバータ パラメータ</param>
        /// <param name="culture">コンバータで使用するカルチャ</param>
        /// <returns>バインディング ソース オブジェクトの配列</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // 使用されていない
            throw new NotSupportedException(Properties.Resources.NOTSUPPORTEDEXCEPTION_USED);
        }
        #endregion
    }
}
