using System;
using System.Globalization;
using System.Net;
using System.Windows.Data;

namespace PointCommon
{
    /// <summary>
    /// IPEndPoint => 文字列へ変換
    /// </summary>
    [ValueConversion(typeof(IPEndPoint), typeof(string))]
    public class IpEndpointToStringConverter : IValueConverter
    {
        /// <summary>
        /// IPEndPoint => 文字列へ変換
        /// </summary>
        /// <param name="value">ソースのデータ値</param>
        /// <param name="targetType">ターゲットのオブジェクトの型</param>
        /// <param name="parameter">使用するコンバータ パラメータ</param>
        /// <param name="culture">コンバータで使用するカルチャ</param>
        /// <returns>バインディング ターゲットのプロパティ値</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not an IPEndPoint gives null here, and an empty string is returned.
            IPEndPoint endpoint = value as IPEndPoint;
            if (endpoint == null)
            {
                return string.Empty;
            }

            // Address ":" Port
            return endpoint.Address + ":" + endpoint.Port;
        }

        /// <summary>
        /// IPEndPoint <= 文字列へ変換
        /// </summary>
        /// <remarks>
        /// 変換出来ない場合は FormatException スロー
        /// <para>
        /// 文字の前後に空白文字がある場合、変換に失敗する
        /// </para>
        /// </remarks>
        /// <param name="value">ターゲットのデータ</param>
        /// <param name="targetType">変換するオブジェクトの型</param>
        /// <param name="parameter">使用するコンバータ パラメータ</param>
        /// <param name="culture">コンバータで使用するカルチャ</param>
        /// <returns>バインディング ソース オブジェクト</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strval = value.ToString();

            // 指定された文字列 を : で分割
            // 意味のない配列数の場合は,IPにならないので例外を投げることになる
            string[] param = strval.Split(new char[] { ':' });
            if (2 != param.Length)
            {
                throw new FormatException(Properties.Resources.FORMATEXCEPTION_SPLIT);
            }

            // IP アドレス変換
            IPAddress ipadrs = null;
            // IPAddress.TryParse checks only the first part; the string must hold exactly one
            // colon to reach this point.
            if (!IPAddress.TryParse(param[0], out ipadrs))
            {
                throw new FormatException(Properties.Resources.FORMATEXCEPTION_IP_CONVERT);
            }

            // Only a leading sign is allowed, so " 80" with a space fails. A value such as "-1" or
            // "70000" parses as an int, but the IPEndPoint constructor then throws
            // ArgumentOutOfRangeException for a port outside 0 to 65535, not FormatException.
            int port;
            // 先頭の + または - 文字
            if (!int.TryParse(param[1], NumberStyles.AllowLeadingSign,
                    NumberFormatInfo.CurrentInfo, out port))
            {
                throw new FormatException(Properties.Resources.FORMATEXCEPTION_PORT_CONVERT);
            }

            return new IPEndPoint(ipadrs, port);
        }

    }
}
