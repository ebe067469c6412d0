/*
 * Drives a Medina RTU session by reacting to each response according to currentState, which is
 * shared by both handlers. Every accepted response updates currentRtu, and most then send the next
 * poll through OpenStateTransition and advance currentState. A normal read runs from
 * identification through the internal-faults read and the configuration read. It then ends in
 * success, a file upload, an operational-state write or failure. A response of the wrong type is
 * only logged and leaves the state unchanged, while a state neither handler expects throws
 * InvalidOperationException.
 */
using System;
using System.IO.Ports;
using System.Timers;
using System.IO;
using Support;
using log4net;
using HwType = Medina.HardwareType;
using SwTypes = Medina.SoftwareType;

namespace Medina
{
    public partial class MedinaSession
    {
        /// <summary>
        /// Handles a response in one of the read states. Each case checks the concrete response
        /// type before using it, so a response that arrives out of step cannot move the session
        /// forward.
        /// </summary>
        private void HandleStateMessage(MedinaMessage respMsg)
        {
            switch (currentState)
            {
                case SessionState.OpCtrlOSIdentification:
                    // Identification adopts the responder's group address and outstation number
                    // without checking them against what was requested, so later reads are
                    // addressed to whatever RTU answered.
                    if (respMsg is MedMesOSIdentificationResponse)
                    {
                        currentRtu.GroupAddress = respMsg.GroupAddress;
                        currentRtu.OutstationNumber = respMsg.OutstationNumber;
                        currentRtu.HasErrors = respMsg.OsErrBitSet;    // Update error bit flag.
                        log.Info("OpCtrlOSIdentification - Read [" + respMsg.GroupAddress + "/" + respMsg.OutstationNumber + "] " +
                                  respMsg.IsAlternate + " - " +
                                                            (respMsg.OsErrBitSet ? "OsErr" : "No Err"));

                        // Each follow-up poll is addressed with the session's isAlternate flag,
                        // not with the IsAlternate value reported in the response.
                        MedMesReportInternalOSFaultsPoll _updMsg =
                            new MedMesReportInternalOSFaultsPoll(currentRtu.GroupAddress, 
                            currentRtu.OutstationNumber, isAlternate);
                        OpenStateTransition(_updMsg, true);
                        // currentState is set after the poll has been handed to
                        // OpenStateTransition, and it names the state the next response will be
                        // checked in.
                        currentState = SessionState.OpCtrlOSFaultsRead;
                    }
                    else
                    {
                        LogUnexpectedResponse("OpCtrlOSIdentification", respMsg, currentState);
                    }
                    break;
                case SessionState.OpCtrlOSFaultsRead:
                    if (respMsg is MedMesReportInternalOSFaultsResponse)
                    {
                        MedMesReportInternalOSFaultsResponse respMsgCast = respMsg as MedMesReportInternalOSFaultsResponse;
                        // An address of 0/0 means the RTU has not been identified yet. In that
                        // case the responder's address is taken, so the match test below always
                        // passes for that response.
                        if (currentRtu.GroupAddress == 0 && currentRtu.OutstationNumber == 0)
                        {
                            currentRtu.GroupAddress = respMsg.GroupAddress;
                            currentRtu.OutstationNumber = respMsg.OutstationNumber;
                        }

                        // If the responder's address differs from the one recorded, the operation
                        // fails. For example, with 3/12 recorded and a reply from 3/14, the
                        // session ends with Failure.
                        if (currentRtu.GroupAddress == respMsgCast.GroupAddress &&
                            currentRtu.OutstationNumber == respMsgCast.OutstationNumber)
                        {
                            currentRtu.HasErrors = respMsg.OsErrBitSet;    // Update error bit flag.
                            currentRtu.InternalFaults = respMsgCast.ErrBits;
                            log.Info("OpCtrlOSFaultsRead - Read [" + respMsgCast.GroupAddress + "/" + respMsgCast.OutstationNumber + "] " +
                  respMsgCast.IsAlternate + " - " +
                                    (respMsgCast.OsErrBitSet ? "OsErr" : "No Err") + ". Flt:" +
                                            respMsgCast.ErrBits);

                            MedMesConfigurationPoll _updMsg =
                                    new MedMesConfigurationPoll(currentRtu.GroupAddress,
                                            currentRtu.OutstationNumber, isAlternate, false);
                            OpenStateTransition(_updMsg, true);
                            currentState = SessionState.OpCtrlConfigurationRead;
                        }
                        else
                        {
                            // If we're talking to a different RTU to the one we've specified - abort.
                            CompleteOperation(OperationCompletionState.Failure);
                        }
                    }
                    else
                    {
                        LogUnexpectedResponse("OpCtrlOSFaultsRead", respMsg, currentState);
                    }
                    break;
                case SessionState.OpCtrlConfigurationRead:
                    if (respMsg is MedMesConfigurationResponse)
                    {
                        MedMesConfigurationResponse respMsgCast = respMsg as MedMesConfigurationResponse;
                        // This uses the same 0/0 adoption and address match as the faults read.
                        if (currentRtu.GroupAddress == 0 && currentRtu.OutstationNumber == 0)
                        {
                            currentRtu.GroupAddress = respMsg.GroupAddress;
                            currentRtu.OutstationNumber = respMsg.OutstationNumber;
                        }

                        if (currentRtu.GroupAddress == respMsgCast.GroupAddress &&
                            currentRtu.OutstationNumber == respMsgCast.OutstationNumber)
                        {
                            // ResolveHardwareVariant may return a different RTU object, so
                            // currentRtu is reassigned first. The error flag and the configuration
                            // are then applied to the resolved object, not the old one.
                            currentRtu = currentRtu.ResolveHardwareVariant(respMsgCast);
                            currentRtu.HasErrors = respMsg.OsErrBitSet;    // Update error bit flag.
                            currentRtu.ApplyConfiguration(respMsgCast);

                            log.Info("OpCtrlConfigurationRead - Read [" + respMsgCast.GroupAddress + "/" + respMsgCast.OutstationNumber + "] " +
                  respMsgCast.IsAlternate + " - " +
                                    (respMsgCast.OsErrBitSet ? "OsErr" : "No Err") + ". - " + respMsgCast.ToString());

                            // This branch only matches DuraTeleMedina hardware running Medina
                            // software.
                            if ((currentRtu.hwType == HwType.DuraTeleMedina) &&
                                (currentRtu.swType == SwTypes.Medina))
                            {
                                // Success is reported before the upload below starts, so the
                                // outcome of this operation does not depend on the upload.
                                CompleteOperation(OperationCompletionState.Success);

                                // The local path is the system temp directory followed by the same
                                // name passed as the second argument. For example, if
                                // MedinaSwVer.ToString() gives "7", both names end in
                                // "NAP_355RCAS_7.CAB".
                                string tmpFilename = Path.GetTempPath() + @"NAP_355RCAS_" + MedinaSwVer.ToString() + ".CAB";

                                bool _success = OpFileUpload(
                                                        tmpFilename,
                                                        @"NAP_355RCAS_" + MedinaSwVer.ToString() + ".CAB",
                                                        (ushort)Resources.Resources.MedinaSwFileNum_minor);
                            }
                            else if ((currentRtu.hwType == HwType.Standalone_M) || (currentRtu.hwType == HwType.Standalone_S) ||
                                (currentRtu.hwType == HwType.NAPCOM_M))
                            {
								// If the RTU identifies as a valid standalone Medina...
                                if (currentRtu.ConfigInfo.ConfigNumberAsValue > 2000)
                                {
                                    // The test above is strict, so a configuration number of 2000
                                    // fails and 2001 continues. The poll asks the RTU to go
                                    // InService and passes false for its third argument rather
                                    // than the session's isAlternate.
                                    OperationalStateWritePoll opWrUpdCfgId =
                                                    new OperationalStateWritePoll(currentRtu.GroupAddress,
                                                                                              currentRtu.OutstationNumber,
                                                                                              false,
                                                                                              OperationalState.InService);
                                    OpenStateTransition(opWrUpdCfgId, true);
                                    // The session waits in OpCtrlUpdateCfgId, a state neither
                                    // handler here accepts, so its reply must be handled
                                    // elsewhere.
                                    currentState = SessionState.OpCtrlUpdateCfgId;
                                }
                                else
                                {
                                    // Unrecognised RTU...
                                    CompleteOperation(OperationCompletionState.Failure);
                                }
                            } else
                            {
                                // Unrecognised RTU...
                                CompleteOperation(OperationCompletionState.Failure);
                            }
                        }
                        else
                        {
                            // If we're talking to a different RTU to the one we've specified - abort.
                            CompleteOperation(OperationCompletionState.Failure);
                        }
                    }
                    else
                    {
                        LogUnexpectedResponse("OpCtrlConfigurationRead", respMsg, currentState);
                    }
                    break;
                case SessionState.OpCtrlOperationalStateRead:
                    // This is the only read state here that ends the operation straight after one
                    // response, with no further poll.
                    if (respMsg is MedMesOperationalStateResponse)
                    {
                        MedMesOperationalStateResponse respMsgCast = respMsg as MedMesOperationalStateResponse;
                        ((TalnoVelRtu)currentRtu).OperationalState = respMsgCast.operationalState;
                        CompleteOperation(OperationCompletionState.Success);  
                    }
                    else
                    {
                        LogUnexpectedResponse("OpCtrlOperationalStateRead", respMsg, currentState);
                    }
                    break;
                // After a scaled value is read, the session goes back to the internal-faults read.
                // That read then continues into the configuration read as in the normal path.
                case SessionState.OpCtrlScaledValueRead:
                    if (respMsg is ScaledValueResponse)
                    {
                        ScaledValueResponse respMsgCast = respMsg as ScaledValueResponse;
                        log.Info(respMsgCast.ToString());

                        MedMesReportInternalOSFaultsPoll _updMsg =
                            new MedMesReportInternalOSFaultsPoll(currentRtu.GroupAddress,
                            currentRtu.OutstationNumber, isAlternate);
                        OpenStateTransition(_updMsg, true);
                        currentState = SessionState.OpCtrlOSFaultsRead;
                    }
                    else
                    {
                        LogUnexpectedResponse("OpCtrlScaledValueRead", respMsg, currentState);
                    }
                    break;
                default:
                    // Any other state reaching this handler is treated as a programming error, and
                    // the exception leaves currentState as it was.
                    throw new System.InvalidOperationException("Unexpected state '" + currentState.ToString()
                        + "' encountered in StateIdleOpen.");
            };
        }

        /// <summary>
        /// Handles replies to write requests. Like HandleStateMessage, it switches on currentState
        /// and only advances when the response has the expected type.
        /// </summary>
        private void HandleAcknowledgement(MedinaMessage respMsg)
        {
            switch (currentState)
            {
                case SessionState.OpCtrlOSIdentWrite:
                    // A successful identification write is confirmed by an acknowledge-faults
                    // response. The session then re-reads the internal faults through the same
                    // OpCtrlOSFaultsRead path as a normal read.
                    if (respMsg is MedMesAcknowledgeInternalOSFaultsResponse)
                    {
                        log.Info("OpCtrlOSIdentWrite -- Read [" + respMsg.GroupAddress + "/" +
                                  respMsg.OutstationNumber + "] " +
                                  respMsg.IsAlternate + " - " +
                                  (respMsg.OsErrBitSet ? "OsErr" : "No Err"));

                        MedMesReportInternalOSFaultsPoll _updMsg =
                                    new MedMesReportInternalOSFaultsPoll(currentRtu.GroupAddress,
                                                                         currentRtu.OutstationNumber, isAlternate);
                        OpenStateTransition(_updMsg, true);
                        currentState = SessionState.OpCtrlOSFaultsRead;
                    }
                    else
                    {
                        // This case both writes its own warning and calls LogUnexpectedResponse,
                        // so an unexpected reply here is logged twice.
                        log.Warn("OpCtrlOSIdentWrite: Unexpected response message type '" +
                                          respMsg.ToString() + "').");
                        LogUnexpectedResponse("OpCtrlOSIdentAcknowledgeWrite", respMsg, currentState);
                    }
                    break;
                case SessionState.OpCtrlOSFaultsAcknowledgeWrite:
                    // This case has no 0/0 adoption, so the RTU must already be identified. An RTU
                    // still at 0/0 only passes if the responder also reports 0/0.
                    if (respMsg is MedMesReportInternalOSFaultsResponse)
                    {
                        MedMesReportInternalOSFaultsResponse respMsgCast = respMsg as MedMesReportInternalOSFaultsResponse;
                        if (currentRtu.GroupAddress == respMsgCast.GroupAddress &&
                            currentRtu.OutstationNumber == respMsgCast.OutstationNumber)
                        {
                            // This refreshes the error flag and fault bits so they show the state
                            // after the acknowledgement, before reporting success.
                            currentRtu.HasErrors = respMsg.OsErrBitSet;               // Update error bit flag.
                            currentRtu.InternalFaults = respMsgCast.ErrBits;
                            log.Info("OpCtrlOSFaultsRead - Read [" + respMsgCast.GroupAddress + "/" +
                                      respMsgCast.OutstationNumber + "] " +
                                      respMsgCast.IsAlternate + " - " +
                                      (respMsgCast.OsErrBitSet ? "OsErr" : "No Err") + ". Flt:" +
                                              respMsgCast.ErrBits);
                
                            // Unlike the plain faults read, this case ends the operation here
                            // instead of going on to the configuration read.
                            CompleteOperation(OperationCompletionState.Success);
                        }
                        else
                        {
                            // If we're talking to a different RTU to the one we've specified - abort.
                            CompleteOperation(OperationCompletionState.Failure);
                        }
                    }
                    else
                    {
                        LogUnexpectedResponse("OpCtrlOSFaultsRead", respMsg, currentState);
                    }
                    break;
                default:
                    // As in HandleStateMessage, a state this handler does not cover throws, and
                    // currentState is left unchanged.
                    throw new System.InvalidOperationException("Unexpected state '" + currentState.ToString()
                        + "' encountered in StateOpenXi.");
            };
        }
   }
}
