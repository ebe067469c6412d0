/*
 * Normalises diagnostic-level display text to one of six canonical resource strings for WPF
 * binding. Each method takes value.ToString(), compares it in order against groups of resource
 * strings, and returns the canonical string of the first group that matches. Anything that matches
 * no group becomes DIAGNOSTIC_LEVEL_OPERATION. Convert and ConvertBack hold the same table, so
 * both directions map alike and a change must be made in both.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Data;

namespace PointCommon
{
    /// <summary>
    /// デバッグ情報の「レベル情報」の文字情報を Tracing.SourceLevels に変換
    /// </summary>
    public class DiagnosticLevelConverter : IValueConverter
    {
        #region IValueConverter メンバ
        /// <summary>
        /// 表示データを Debug 値、コントロール値へ変換
        /// </summary>
        /// <param name="value">ソースのデータ値</param>
        /// <param name="targetType">ターゲットのオブジェクトの型</param>
        /// <param name="parameter">使用するコンバータ パラメータ</param>
        /// <param name="culture">コンバータで使用するカルチャ</param>
        /// <returns>バインディング ターゲットのプロパティ値</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value throws NullReferenceException here. The == comparisons below are
            // ordinal and case-sensitive, so extra spaces or other casing fall through to the
            // default.
            string src = value.ToString();

            // Checks run top to bottom and the first match wins, so if two resource strings had
            // the same text, the earlier group would decide.
            if (src == Properties.Resources.DIAGNOSTIC_LEVEL_OPERATION
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_SEND_RECV_D)
            {
                return Properties.Resources.DIAGNOSTIC_LEVEL_OPERATION;
            }

            // Example: text equal to DIAGNOSTIC_LEVEL_RECV_ERR_D fails the first test, matches
            // here, and comes back as DIAGNOSTIC_LEVEL_ERROR.
            if (src == Properties.Resources.DIAGNOSTIC_LEVEL_ERROR
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_RECV_ERR_D)
            {
                return Properties.Resources.DIAGNOSTIC_LEVEL_ERROR;
            }

            if (src == Properties.Resources.DIAGNOSTIC_LEVEL_WARNING
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_RECV_WARN_D)
            {
                return Properties.Resources.DIAGNOSTIC_LEVEL_WARNING;
            }

            if (src == Properties.Resources.DIAGNOSTIC_LEVEL_ALL
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_SEND_RECV_N)
            {
                return Properties.Resources.DIAGNOSTIC_LEVEL_ALL;
            }

            if (src == Properties.Resources.DIAGNOSTIC_LEVEL_CRITICAL
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_RECV_CRITICAL_D)
            {
                return Properties.Resources.DIAGNOSTIC_LEVEL_CRITICAL;
            }

            // The only group of four: the information level and its receive, send and send-receive
            // variants all map to it.
            if (src == Properties.Resources.DIAGNOSTIC_LEVEL_INFORMATION
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_RECV_INFORMATION_D
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_SEND_INFORMATION_D
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_SEND_RECV)
            {
                return Properties.Resources.DIAGNOSTIC_LEVEL_INFORMATION;
            }

            // Every non-null input therefore ends as one of the six canonical strings.
            return Properties.Resources.DIAGNOSTIC_LEVEL_OPERATION;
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
            // Same null behaviour and table as Convert; the target's text is normalised again
            // rather than turned into another type.
            string src = value.ToString();

            if (src == Properties.Resources.DIAGNOSTIC_LEVEL_OPERATION
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_SEND_RECV_D)
            {
                return Properties.Resources.DIAGNOSTIC_LEVEL_OPERATION;
            }

            if (src == Properties.Resources.DIAGNOSTIC_LEVEL_ERROR
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_RECV_ERR_D)
            {
                return Properties.Resources.DIAGNOSTIC_LEVEL_ERROR;
            }

            if (src == Properties.Resources.DIAGNOSTIC_LEVEL_WARNING
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_RECV_WARN_D)
            {
                return Properties.Resources.DIAGNOSTIC_LEVEL_WARNING;
            }

            if (src == Properties.Resources.DIAGNOSTIC_LEVEL_ALL
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_SEND_RECV_N)
            {
                return Properties.Resources.DIAGNOSTIC_LEVEL_ALL;
            }

            if (src == Properties.Resources.DIAGNOSTIC_LEVEL_CRITICAL
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_RECV_CRITICAL_D)
            {
                return Properties.Resources.DIAGNOSTIC_LEVEL_CRITICAL;
            }

            if (src == Properties.Resources.DIAGNOSTIC_LEVEL_INFORMATION
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_RECV_INFORMATION_D
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_SEND_INFORMATION_D
                || src == Properties.Resources.DIAGNOSTIC_LEVEL_SEND_RECV)
            {
                return Properties.Resources.DIAGNOSTIC_LEVEL_INFORMATION;
            }

            // Unmatched text coming back from the target also becomes DIAGNOSTIC_LEVEL_OPERATION,
            // so the source never receives an unrecognised string.
            return Properties.Resources.DIAGNOSTIC_LEVEL_OPERATION;
        }
        #endregion
    }
}
