/*
 * Handles outstation replies to trend and alert operations. Each handler checks the current
 * session state and the reply type, then completes the pending operation; a reply that does not
 * fit is only logged. Trend info and trend read replies walk the connected RTU's trend list array
 * using the cursors trendListIndex and trendReadIndex, and send the next request after each reply.
 * Paged replies (FollowingData, Next) ask for the rest of the same trend or list before the walk
 * moves on. OpTrendRead picks a start time from the newest stored sample, and HandleAlertLimits
 * sends analogue limits in batches until none are unsent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using log4net;
using Support;

namespace Medina
{
    public partial class MedinaSession
    {
        /// <summary>
        /// Switches on the current state minus a resource base value, so the cases are positions
        /// counted from that base rather than raw SessionState values. Any state outside the
        /// handled positions falls to default and the message is dropped without a log entry.
        /// </summary>
        private void HandleMessage(MedinaMessage message)
        {
            SessionState state = currentState;
            switch ((int)state - ConstantResources.ReadInt32(17763))
            {
                case 0:
                    if (message is MedMesTrendCreateResponse)
                    {
                        // Once the create reply completes the operation, the trend list is
                        // requested again so the local list includes the new trend.
                        CompleteOperation((MedinaSession.OperationCompletionState)ConstantResources.ReadInt32(17767));
                        OpTrendList();
                        return;
                    }
                    LogUnexpectedResponse(StringResources.ReadString(65638), message, currentState);
                    return;
                case 1:
                    if (message is MedMesTrendDeleteResponse)
                    {
                        // As with create, a successful delete is followed by a fresh trend list
                        // request so the deleted trend leaves the local list.
                        CompleteOperation((MedinaSession.OperationCompletionState)ConstantResources.ReadInt32(17771));
                        OpTrendList();
                        return;
                    }
                    LogUnexpectedResponse(StringResources.ReadString(65689), message, currentState);
                    return;
                case 2:
                    if (message is MedMesTrendInfoResponse)
                    {
                        MedMesTrendInfoResponse infoResponse = (message as MedMesTrendInfoResponse);
                        // With no local trend list the info is dropped and logged as fatal, but
                        // the operation is still completed below and the walk logic still runs.
                        if (currentRtu.TrendLists == null)
                        {
                            log.Fatal(StringResources.ReadString(65740));
                        }
                        else
                        {
                            currentRtu.TrendLists.AddInfo(infoResponse.TrendListInfo);
                        }
                        CompleteOperation((MedinaSession.OperationCompletionState)ConstantResources.ReadInt32(17775));
                        // trendListIndex is a cursor over TrendListArray. When it is below the
                        // resource threshold, the reply only completes a single info request and
                        // no further request is sent.
                        if (trendListIndex >= ConstantResources.ReadInt32(17779))
                        {
                            // Advances the cursor one step and logs it against the array length
                            // before checking bounds.
                            trendListIndex += ConstantResources.ReadInt32(17783);
                            log.Info(StringResources.ReadString(65789) + trendListIndex.ToString() + StringResources.ReadString(65828) + ConnectedRtu.TrendLists.TrendListArray.Count<Trend>().ToString());
                            if (trendListIndex < ConnectedRtu.TrendLists.TrendListArray.Count<Trend>())
                            {
                                // A null slot sends no request and leaves the index where it is,
                                // so the walk stops at that slot.
                                if (ConnectedRtu.TrendLists.TrendListArray[trendListIndex] != null)
                                {
                                    Trend trend = ConnectedRtu.TrendLists.TrendListArray[trendListIndex];
                                    // Point.Number goes through Convert.ToByte, which throws
                                    // OverflowException for values above 255 or below 0. The
                                    // statistic type is a fixed resource constant, not taken from
                                    // the trend.
                                    OpTrendInfo(trend.PointType, Convert.ToByte(trend.Point.Number), (TrendStatisticType)ConstantResources.ReadInt32(17787), trend.Interval);
                                    return;
                                }
                            }
                            else
                            {
                                // Past the end of the array the cursor is reset, so a later
                                // stand-alone info reply does not resume an old walk.
                                trendListIndex = ConstantResources.ReadInt32(17791);
                            }
                        }
                    }
                    else
                    {
                        LogUnexpectedResponse(StringResources.ReadString(65835), message, currentState);
                    }
                    return;
                case 3:
                    if (message is MedMesTrendReadResponse)
                    {
                        MedMesTrendReadResponse readResponse = (message as MedMesTrendReadResponse);
                        CompleteOperation((MedinaSession.OperationCompletionState)ConstantResources.ReadInt32(17795));
                        Trend trend = null;
                        // FindTrend matches the reply's TrendID to a local trend. If none matches,
                        // the samples are discarded, but paging and the walk below still go on.
                        if (currentRtu.TrendLists.FindTrend(readResponse.TrendID, ref trend))
                        {
                            TrendPointType pointType = trend.PointType;
                            // Samples go to the analogue store or the counter store according to
                            // the trend's point type. A trend of any other point type keeps
                            // nothing from this reply.
                            if (pointType == (TrendPointType)ConstantResources.ReadInt32(17799))
                            {
                                trend.AddTrendDataAnalogue(readResponse.TrendDataAnalogue);
                            }
                            else if (pointType == (TrendPointType)ConstantResources.ReadInt32(17803))
                            {
                                trend.AddTrendDataCounter(readResponse.TrendDataCounter);
                            }
                        }
                        // FollowingData means the outstation holds more samples for this trend.
                        // Next is sent back as the continuation point, and the cursor is not
                        // advanced until the trend is exhausted.
                        if (readResponse.FollowingData)
                        {
                            object[] args = new object[ConstantResources.ReadInt32(17807)];
                            args[ConstantResources.ReadInt32(17811)] = readResponse.TrendID.PointType;
                            args[ConstantResources.ReadInt32(17815)] = readResponse.TrendID.PointNumber;
                            args[ConstantResources.ReadInt32(17819)] = readResponse.TrendID.TimeBase;
                            args[ConstantResources.ReadInt32(17823)] = readResponse.Next.ToString();
                            // The same log format is used here as in OpTrendRead's non-big path,
                            // with the four values filled from the reply's TrendID and Next.
                            log.InfoFormat(StringResources.ReadString(65882), args);
                            OpTrendRead(readResponse.TrendID, readResponse.Next);
                        }
                        else if (trendReadIndex >= ConstantResources.ReadInt32(17827))
                        {
                            // Moves to the next trend only when a multi-trend read is in progress,
                            // which is shown by trendReadIndex being at or above the threshold.
                            trendReadIndex += ConstantResources.ReadInt32(17831);
                            if (trendReadIndex < ConnectedRtu.TrendLists.TrendListArray.Count<Trend>())
                            {
                                Trend nextTrend = ConnectedRtu.TrendLists.TrendListArray[trendReadIndex];
                                if (nextTrend != null)
                                {
                                    // The next trend goes through OpTrendRead(Trend, bool), so its
                                    // start time is worked out again from any samples already
                                    // stored for it.
                                    OpTrendRead(nextTrend, ConstantResources.ReadInt32(17835) != 0);
                                }
                            }
                            else
                            {
                                // Resets the read cursor after the last slot, ending the walk.
                                trendReadIndex = ConstantResources.ReadInt32(17839);
                            }
                        }
                    }
                    else if (message is MedMesTrendBigReadResponse)
                    {
                        MedMesTrendBigReadResponse bigReadResponse = (message as MedMesTrendBigReadResponse);
                        CompleteOperation((MedinaSession.OperationCompletionState)ConstantResources.ReadInt32(17843));
                        Trend trend = null;
                        if (currentRtu.TrendLists.FindTrend(bigReadResponse.TrendID, ref trend))
                        {
                            // Analogue big data is stored only when the reply's DataSize, cast to
                            // a byte, equals the resource value. A counter trend takes the 32-bit
                            // data instead, and any other combination stores nothing.
                            if (trend.PointType == (TrendPointType)ConstantResources.ReadInt32(17847) && (byte)bigReadResponse.DataSize == ConstantResources.ReadInt32(17851))
                            {
                                trend.AddTrendBigData(bigReadResponse.TrendData);
                            }
                            else if (trend.PointType == (TrendPointType)ConstantResources.ReadInt32(17855))
                            {
                                trend.AddTrendDataCounter(bigReadResponse.TrendData32);
                            }
                        }
                        if (bigReadResponse.FollowingData)
                        {
                            object[] args = new object[ConstantResources.ReadInt32(17859)];
                            args[ConstantResources.ReadInt32(17863)] = bigReadResponse.TrendID.PointType;
                            args[ConstantResources.ReadInt32(17867)] = bigReadResponse.TrendID.PointNumber;
                            args[ConstantResources.ReadInt32(17871)] = bigReadResponse.TrendID.TimeBase;
                            args[ConstantResources.ReadInt32(17875)] = bigReadResponse.Next.ToString();
                            log.InfoFormat(StringResources.ReadString(65882), args);
                            // The continuation stays on the big-read path, unlike the move to the
                            // next trend below, which uses OpTrendRead with a flag taken from a
                            // resource constant.
                            OpTrendReadBig(bigReadResponse.TrendID, bigReadResponse.Next);
                        }
                        else if (trendReadIndex >= ConstantResources.ReadInt32(17879))
                        {
                            trendReadIndex += ConstantResources.ReadInt32(17883);
                            if (trendReadIndex < ConnectedRtu.TrendLists.TrendListArray.Count<Trend>())
                            {
                                Trend nextTrend = ConnectedRtu.TrendLists.TrendListArray[trendReadIndex];
                                if (nextTrend != null)
                                {
                                    OpTrendRead(nextTrend, ConstantResources.ReadInt32(17887) != 0);
                                }
                            }
                            else
                            {
                                trendReadIndex = ConstantResources.ReadInt32(17891);
                            }
                        }
                    }
                    else
                    {
                        LogUnexpectedResponse(StringResources.ReadString(66040), message, currentState);
                    }
                    return;
                case 5:
                    if (message is MedMesTrendListResponse)
                    {
                        MedMesTrendListResponse listResponse = (message as MedMesTrendListResponse);
                        // Passes the list chunk together with a flag that is true when Next equals
                        // a resource constant, so TrendLists can tell that page apart from the
                        // others.
                        currentRtu.TrendLists.AddList(listResponse.TrendList, listResponse.Next == ConstantResources.ReadInt32(17895));
                        // A Next above the threshold means more pages remain. The follow-up poll
                        // goes out through SendMessage and not StartOperation, so the one list
                        // operation stays open until the final page completes it.
                        if (listResponse.Next > ConstantResources.ReadInt32(17899))
                        {
                            MedMesTrendListPoll poll = new MedMesTrendListPoll(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, listResponse.Next);
                            SendMessage(poll, ConstantResources.ReadInt32(17903) != 0);
                        }
                        else
                        {
                            CompleteOperation((MedinaSession.OperationCompletionState)ConstantResources.ReadInt32(17907));
                        }
                    }
                    else
                    {
                        LogUnexpectedResponse(StringResources.ReadString(66087), message, currentState);
                    }
                    return;
                // Acknowledge replies complete the operation with no further request.
                case 4:
                    if (message is MedMesTrendAcknowledgeResponse)
                    {
                        CompleteOperation((MedinaSession.OperationCompletionState)ConstantResources.ReadInt32(17911));
                        return;
                    }
                    LogUnexpectedResponse(StringResources.ReadString(66087), message, currentState);
                    break;
                default:
                    return;
            }
        }
        /// <summary>
        /// Builds a read request for one trend. It starts from DateTimeFirst, but when samples are
        /// already stored it resumes one interval after the newest one. For example, a LastEntry of
        /// 10:00 with Interval 15 gives a start of 10:15. Interval is applied through AddMinutes,
        /// so it counts as minutes. An empty store is created when the field is null, so the reply
        /// handler always has a collection to add samples to.
        /// </summary>
        public void OpTrendRead(Trend tl, bool big = false)
        {
            DateTime start;
            if (!big)
            {
                start = tl.DateTimeFirst;
                TrendPointType pointType = tl.PointType;
                if (pointType == (TrendPointType)ConstantResources.ReadInt32(17915))
                {
                    if (tl.TrendDataAnalogue == null)
                    {
                        tl.TrendDataAnalogue = new TrendData<short>();
                    }
                    if (tl.TrendDataAnalogue.Count > ConstantResources.ReadInt32(17923))
                    {
                        DateTime last = tl.TrendDataAnalogue.LastEntry;
                        start = last.AddMinutes(tl.Interval);
                    }
                }
                else if (pointType == (TrendPointType)ConstantResources.ReadInt32(17919))
                {
                    if (tl.TrendDataCounter == null)
                    {
                        tl.TrendDataCounter = new TrendData<uint>();
                    }
                    if (tl.TrendDataCounter.Count > ConstantResources.ReadInt32(17927))
                    {
                        DateTime last = tl.TrendDataCounter.LastEntry;
                        start = last.AddMinutes(tl.Interval);
                    }
                }
            }
            else
            {
                // The big path uses the TrendBigData store for its analogue case instead of
                // TrendDataAnalogue. Counters share TrendDataCounter on both paths.
                start = tl.DateTimeFirst;
                TrendPointType pointType = tl.PointType;
                if (pointType == (TrendPointType)ConstantResources.ReadInt32(17931))
                {
                    if (tl.TrendBigData == null)
                    {
                        tl.TrendBigData = new TrendData<AnalogueValue>();
                    }
                    if (tl.TrendBigData.Count > ConstantResources.ReadInt32(17939))
                    {
                        DateTime last = tl.TrendBigData.LastEntry;
                        start = last.AddMinutes(tl.Interval);
                    }
                }
                else if (pointType == (TrendPointType)ConstantResources.ReadInt32(17935))
                {
                    if (tl.TrendDataCounter == null)
                    {
                        tl.TrendDataCounter = new TrendData<uint>();
                    }
                    if (tl.TrendDataCounter.Count > ConstantResources.ReadInt32(17943))
                    {
                        DateTime last = tl.TrendDataCounter.LastEntry;
                        start = last.AddMinutes(tl.Interval);
                    }
                }
            }
            // Compares the computed start with DateTimeFirst and, depending on the result against
            // the resource threshold, falls back to DateTimeFirst as the read start.
            if (DateTime.Compare(start, tl.DateTimeFirst) < ConstantResources.ReadInt32(17947))
            {
                start = tl.DateTimeFirst;
            }
            // The normal path calls the five-argument OpTrendRead overload with the trend's Type.
            // The big path logs with its own format and calls OpTrendReadBig.
            if (!big)
            {
                object[] args = new object[ConstantResources.ReadInt32(17951)];
                args[ConstantResources.ReadInt32(17955)] = tl.PointType;
                args[ConstantResources.ReadInt32(17959)] = tl.Point.Number;
                args[ConstantResources.ReadInt32(17963)] = tl.Interval;
                args[ConstantResources.ReadInt32(17967)] = start.ToString();
                log.InfoFormat(StringResources.ReadString(65882), args);
                OpTrendRead(tl.PointType, Convert.ToByte(tl.Point.Number), tl.Type, tl.Interval, start);
                return;
            }
            object[] bigArgs = new object[ConstantResources.ReadInt32(17971)];
            bigArgs[ConstantResources.ReadInt32(17975)] = tl.PointType;
            bigArgs[ConstantResources.ReadInt32(17979)] = tl.Point.Number;
            bigArgs[ConstantResources.ReadInt32(17983)] = tl.Interval;
            bigArgs[ConstantResources.ReadInt32(17987)] = start.ToString();
            log.InfoFormat(StringResources.ReadString(66134), bigArgs);
            OpTrendReadBig(tl.PointType, Convert.ToByte(tl.Point.Number), tl.Type, tl.Interval, start);
        }

        /// <summary>
        /// Reads the radio rise time. Only a ScaledValueResponse in the expected state is accepted,
        /// and its RawValue is stored unscaled on the current RTU before the operation completes.
        /// </summary>
        private void HandleRadioRiseTime(MedinaMessage message)
        {
            SessionState state = currentState;
            if (state == (SessionState)ConstantResources.ReadInt32(17991))
            {
                if (message is ScaledValueResponse)
                {
                    ScaledValueResponse valueResponse = (message as ScaledValueResponse);
                    log.Info(valueResponse.ToString());
                    currentRtu.RadioRiseTime = valueResponse.RawValue;
                    CompleteOperation((MedinaSession.OperationCompletionState)ConstantResources.ReadInt32(17995));
                    return;
                }
                LogUnexpectedResponse(StringResources.ReadString(55871), message, currentState);
                return;
            }
            else
            {
                // Being called in any other state is treated as a caller error. The exception text
                // includes the current state.
                throw new InvalidOperationException(StringResources.ReadString(66300) + currentState.ToString() + StringResources.ReadString(56596));
            }
        }

        /// <summary>
        /// Completes the analogue recording setup when the matching big-set response arrives in the
        /// expected state. In any other state it throws.
        /// </summary>
        private void HandleAlertRecording(MedinaMessage message)
        {
            SessionState state = currentState;
            if (state == (SessionState)ConstantResources.ReadInt32(18007))
            {
                if (message is MedMesAlertBigSetAnalogueRecordingResponse)
                {
                    CompleteOperation((MedinaSession.OperationCompletionState)ConstantResources.ReadInt32(18011));
                    return;
                }
                LogUnexpectedResponse(StringResources.ReadString(66719), message, currentState);
                return;
            }
            else
            {
                throw new InvalidOperationException(StringResources.ReadString(66804) + currentState.ToString() + StringResources.ReadString(56596));
            }
        }
        /// <summary>
        /// Only an AckResponse completes the alert acknowledge. Any other reply is logged, and the
        /// operation stays open.
        /// </summary>
        private void HandleAlertAcknowledge(MedinaMessage message)
        {
            SessionState state = currentState;
            if (state == (SessionState)ConstantResources.ReadInt32(17999))
            {
                if (!(message is AckResponse))
                {
                    LogUnexpectedResponse(StringResources.ReadString(66476), message, currentState);
                    return;
                }
                CompleteOperation((MedinaSession.OperationCompletionState)ConstantResources.ReadInt32(18003));
                return;
            }
            else
            {
                throw new InvalidOperationException(StringResources.ReadString(66541) + currentState.ToString() + StringResources.ReadString(56596));
            }
        }
        /// <summary>
        /// After each levels reply, the handler sends the next batch of analogue limits. It walks
        /// AnalogueLimits, moving entries between SendState values and writing each one back by
        /// index. At most a resource-limited number of unsent entries go into each batch.
        /// </summary>
        private void HandleAlertLimits(MedinaMessage message)
        {
            SessionState state = currentState;
            if (state == (SessionState)ConstantResources.ReadInt32(18015))
            {
                if (message is MedMesAlertBigSetAnalogueLevelsResponse)
                {
                    int count = ConstantResources.ReadInt32(18019);
                    List<LimitDefinition> pending = new List<LimitDefinition>();
                    int index = ConstantResources.ReadInt32(18023);
                    // The scan ends at the end of the list or once the count reaches the loop
                    // limit, whichever comes first.
                    while (index < currentRtu.AnalogueLimits.Count && count < ConstantResources.ReadInt32(18051))
                    {
                        LimitDefinition limit = currentRtu.AnalogueLimits[index];
                        // An entry left in the state set by an earlier pass moves on to a further
                        // state before this pass looks for unsent entries.
                        if (limit.Sent == (SendState)ConstantResources.ReadInt32(18027))
                        {
                            limit.Sent = (SendState)ConstantResources.ReadInt32(18031);
                            currentRtu.AnalogueLimits[index] = limit;
                        }
                        // Entries still in the default SendState are marked and collected, up to
                        // the batch limit. Each collected entry raises count by the resource step.
                        if (limit.Sent == default(SendState) && count < ConstantResources.ReadInt32(18035))
                        {
                            limit.Sent = (SendState)ConstantResources.ReadInt32(18039);
                            currentRtu.AnalogueLimits[index] = limit;
                            pending.Add(currentRtu.AnalogueLimits[index]);
                            count += ConstantResources.ReadInt32(18043);
                        }
                        index += ConstantResources.ReadInt32(18047);
                    }
                    // The current operation is completed first, so the next batch can start as a
                    // new operation.
                    CompleteOperation((MedinaSession.OperationCompletionState)ConstantResources.ReadInt32(18055));
                    // A non-empty batch starts another limits operation, and the cycle repeats
                    // with its reply.
                    if (count > ConstantResources.ReadInt32(18059))
                    {
                        MedMesAlertBigSetAnalogueLimits limitsMessage = new MedMesAlertBigSetAnalogueLimits(currentRtu.GroupAddress, currentRtu.OutstationNumber, isAlternate, pending.ToArray());
                        StartOperation((MedinaSession.Operations)ConstantResources.ReadInt32(18063), limitsMessage, (SessionState)ConstantResources.ReadInt32(18067));
                        return;
                    }
                    // When nothing is left to send, the flow moves on to the analogue recording
                    // setup.
                    OpSetAnalogueRecording();
                    return;
                }
                else
                {
                    LogUnexpectedResponse(StringResources.ReadString(66996), message, currentState);
                }
            }
            else
            {
                throw new InvalidOperationException(StringResources.ReadString(67075) + currentState.ToString() + StringResources.ReadString(56596));
            }
        }
    }
}
