using System;
using System.Globalization;
using System.Windows.Data;

namespace PointCommon
{
    /// <summary>
    /// UTC => サーバの稼働タイムゾーン のコンバータ
    /// </summary>
    [ValueConversion(typeof(DateTime), typeof(string))]
    public class UtcToLocalTimeConverter : IValueConverter
    {   
        #region IValueConverter メンバ
        /// <summary>
        /// データを UTC => サーバの稼働タイムゾーン に変換
        /// </summary>
        /// <param name="value">ソースのデータ値</param>
        /// <param name="targetType">ターゲットのオブジェクトの型</param>
        /// <param name="parameter">使用するコンバータ パラメータ</param>
        /// <param name="culture">コンバータで使用するカルチャ</param>
        /// <returns>バインディング ターゲットのプロパティ値</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null source returns DateTime.MinValue, not a string, despite the declared string
            // target type.
            if (null == value)
            {
                // 00:00:00.0000000
                return new DateTime();
            }

            string src = value.ToString();

            // An empty string is treated the same as null and returns DateTime.MinValue without
            // parsing.
            if (0 == src.Length)
            {
                return new DateTime();
            }

            // This value is always overwritten by the parse result or left behind when an
            // exception is thrown; the MinValue default is never returned from this point.
            DateTime dateTime = new DateTime();

            // DateTime.Parse uses the current thread culture, not the culture parameter, so the
            // accepted formats depend on the machine settings.
            try
            {   
                // DateTime クラスのインスタンスを分類するための DateTime.Kind
                // アプリケーション内に協定世界時刻(UTC)が保存されていると仮定
                // 指定された時刻から DateTime インスタンスを作成する
                // ".NET 4.0" 字句解析に使える時刻が無い場合 FormatException 
                dateTime = DateTime.SpecifyKind(DateTime.Parse(src), DateTimeKind.Utc);
            }
            catch (FormatException)
            {
                // Only FormatException is rewrapped with the resource message; other parse
                // exceptions pass through unchanged.
                throw new FormatException(Properties.Resources.FORMATEXCEPTION_LOCALTIME);
            }

            // サーバの稼働タイムゾーン
            return dateTime.ToLocalTime();
        }

        /// <summary>
        /// ターゲット データを サーバの稼働タイムゾーン => UTC に変換
        /// </summary>
        /// <param name="value">ターゲットのデータ</param>
        /// <param name="targetType">変換するオブジェクトの型</param>
        /// <param name="parameter">使用するコンバータ パラメータ</param>
        /// <param name="culture">コンバータで使用するカルチャ</param>
        /// <returns>バインディング ソース オブジェクト</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (null == value)
            {
                // 00:00:00.0000000
                return new DateTime();
            }

            string src = value.ToString();
            // Unlike Convert, an empty string is not checked here, so it fails to parse and throws
            // FormatException.
            DateTime dateTime = new DateTime();

            try
            {
                // ローカル時刻 アプリケーションが稼動しているコンピュータのローカル時刻がスタンプされる
                dateTime = DateTime.SpecifyKind(DateTime.Parse(src), DateTimeKind.Local);
            }
            catch (FormatException)
            {
                throw new FormatException(Properties.Resources.FORMATEXCEPTION_LOCALTIME);
            }

            // The parsed text is stamped as local time first, so ToUniversalTime applies this
            // machine's offset. Example: in UTC+9, 09:00 becomes 00:00 UTC.
            return dateTime.ToUniversalTime();
        }

        #endregion
    }
}
