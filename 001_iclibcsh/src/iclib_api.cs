/*
 * Wraps the functions of the native iclib_c.dll library in a C# class. Each static extern
 * declaration binds one exported C function using the cdecl calling convention. Each lower-case
 * instance method forwards its arguments to the matching extern and returns its int result
 * unchanged. The expected order is to construct the object, which resets the native points
 * database, then add and configure points, then create, import or generate files, and finally call
 * Deallocate. Only setPointOnScan and validateAnalogue convert data before or after the native
 * call.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace iclib_csh
{
      /// <summary>
      /// Provides access to the iclib library.  Creating a new iclib_api object resets the
      /// points database; call Deallocate() once you have finished with iclib library functions.
      /// </summary>

      public class iclib_api
      {
                /// <summary>
                /// Declared public static, so callers can also reach the native function directly
                /// without going through an instance; the constructor discards its int result.
                /// </summary>
                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int ResetPointsDb();

                /// <summary>
                /// Returns void, so Deallocate has no status to pass back to its caller.
                /// </summary>
                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern void DeallocateDatabase();

                /// <summary>
                /// A Boolean parameter with no MarshalAs attribute is marshalled as a four-byte
                /// Win32 BOOL, so the native side receives an int-sized zero or non-zero value.
                /// </summary>
                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int SetDeviceOnscan(Boolean fOnscan);

                /// <summary>
                /// The two String parameters use the default DllImport string marshalling, so the
                /// native code receives null-terminated character buffers that are valid only for
                /// the duration of the call.
                /// </summary>
                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int SetConnectionDetail(byte index, byte portNumber, byte connectionMode,
                     String dialupNumber, byte networkProtocol, byte networkEndPointType, String networkInfo);

                /// <summary>
                /// dNPtime is a 64-bit value and repeatInterval a 32-bit value, passed through with
                /// no conversion by setScheduledConnection.
                /// </summary>
                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int SetScheduledConnection(UInt64 dNPtime, UInt32 repeatInterval);

                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int AddAlgIn(UInt32 pointNum);

                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int AddBinIn(UInt32 pointNum);

                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int AddCtrIn(UInt32 pointNum);

                /// <summary>
                /// Here pointType is UInt16 while the wrapper accepts a Byte, and OnScan is a
                /// UInt16 flag rather than a bool; setPointOnScan bridges both differences.
                /// </summary>
                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int SetPointOnScan(UInt16 pointType, UInt16 pointNum,
                                                        UInt16 OnScan) ;

                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int SetAnalogueRange(byte pointType, UInt16 pointNum,
                         Int32 raw1, Int32 raw2, float scale1, float scale2, float rangeMin,
                          float rangeMax, String units);

                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int SetAnalogueLimits(byte pointType, UInt16 pointNum,
                        byte pli, byte direction, float limitVal, byte action,
                        float hysteresis, UInt32 enterPersistence, UInt32 leavePersistence);

                /// <summary>
                /// The StringBuilder is marshalled as a writable buffer that the native function
                /// fills in; the capacity the caller gives it bounds how many characters can come
                /// back.
                /// </summary>
                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int ValidateAnalogue(byte pointType, UInt16 pointNum,
                          StringBuilder errMsg);

                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int SetCounterLimits(byte pointType, UInt16 pointNum,
                                                       byte pli, UInt32 limitVal, byte action);

                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int SetPointArchive1_1_1_2(byte pointType, UInt16 pointNum, 
                                                                   UInt16 periodicRate, UInt32 periodicLogOffset);

                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int SetBinaryStates(byte pointType, UInt16 pointNum, 
                    byte state0Action, UInt32 state0Persistence, byte state1Action, UInt32 state1Persistence);

                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int SetRoC(byte pointType, UInt16 pointNum, UInt32 rocPeriod,
                    byte rocTimebase, UInt32 rocPointNumber, UInt32 rocNoChangePeriod, float noChangeDeadband,
                     UInt32 noChangePointNum );

                /// <summary>
                /// pointNum is UInt32 here although most other point functions take UInt16;
                /// setObjectFlagActions passes its UInt16 argument, which widens implicitly.
                /// </summary>
                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int SetObjectFlagActions(byte pointType, UInt32 pointNum,
                    byte bit0Action, byte bit1Action, byte bit2Action, byte bit3Action, byte bit4Action,
                    byte bit5Action, byte bit6Action, byte bit7Action);

                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int CreateICFile(String filepath);

                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int ImportICFile(String filepath);

                [DllImport("iclib_c.dll", CallingConvention = CallingConvention.Cdecl)]
                public static extern int GenerateHTMLFile(String filepath);


                /// <summary>
                /// Constructing an instance resets the native points database, and the reset result
                /// code is not checked; a second instance therefore triggers another reset.
                /// </summary>
                public iclib_api()
                {
                       ResetPointsDb();
                }


                /// <summary>
                /// The class holds no field tracking whether Deallocate has run, so nothing here
                /// prevents further calls on the instance afterwards.
                /// </summary>
                public void Deallocate()
                {
                    DeallocateDatabase();
                }
                /// <summary>
                /// Sets the device onscan.
                /// </summary>
                public int setDeviceOnscan(Boolean fOnscan)
                {
                    return SetDeviceOnscan(fOnscan);
                }
                /// <summary>
                /// All seven arguments are forwarded in the same order; the two strings follow the
                /// marshalling of the extern declaration.
                /// </summary>
                public int setConnectionDetail(byte index, byte portNumber, byte connectionMode, String dialupNumber, byte networkProtocol, byte networkEndPointType, String networkInfo)
                {
                    return SetConnectionDetail(index, portNumber, connectionMode, dialupNumber, networkProtocol, networkEndPointType, networkInfo);
                }
                public int setScheduledConnection(UInt64 dNPtime, UInt32 repeatInterval)
                {

                    return SetScheduledConnection(dNPtime, repeatInterval);
                }
                /// <summary>
                /// Adds an analogue input.
                /// </summary>
                public int addAlgIn(UInt32 ipointIndex)
                {

                    return AddAlgIn(ipointIndex);
                }
                public int addBinIn(UInt32 ipointIndex)
                {
                    return AddBinIn(ipointIndex);
                }
                public int addCtrIn(UInt32 ipointIndex)
                {

                    return AddCtrIn(ipointIndex);
                }
                /// <summary>
                /// Takes the point type as a Byte and the on-scan state as a bool, then converts
                /// both to the UInt16 forms the native function expects.
                /// </summary>
                public int setPointOnScan(Byte pointType,UInt16 pointNum, bool OnScan) 
                {
                    // Maps the bool to an explicit 0 or 1. For example, OnScan true with pointType
                    // 3 and pointNum 5 calls SetPointOnScan(3, 5, 1), while false sends 0.
                    UInt16 onscan=0x0000; 
                    if (OnScan)
                    {
                        onscan = 0x0001;
                    }

                    // pointType widens implicitly from Byte to UInt16 here, so its numeric value
                    // is unchanged.
                    return SetPointOnScan(pointType, pointNum, onscan);
                }

                public int setAnalogueRange(byte pointType, UInt16 pointNum, Int32 raw1, Int32 raw2, float scale1, float scale2, float rangeMin, float rangeMax, String units)
                { 
                      return SetAnalogueRange(pointType, pointNum, raw1, raw2, scale1, scale2, rangeMin, rangeMax, units);
                }

                public int setAnalogueLimits(byte pointType, UInt16 pointNum, byte pli, byte direction, float limitVal, byte action, float hysteresis, UInt32 enterPersistence, UInt32 leavePersistence)
                {

                    return SetAnalogueLimits(pointType, pointNum, pli, direction, limitVal, action, hysteresis, enterPersistence, leavePersistence);
                }
                /// <summary>
                /// Returns the native status code and reports any message text through errMsg,
                /// which is overwritten on every call.
                /// </summary>
                public int validateAnalogue(byte pointType, UInt16 pointNum, ref String errMsg)
                {
                    // Cleared first so that if the native call throws, errMsg is left empty rather
                    // than holding the caller's earlier text.
                    errMsg = "";
                    // The capacity of 1000 is the size of the buffer handed to the native code for
                    // the message.
                    StringBuilder sb = new StringBuilder(1000);

                    int ret=ValidateAnalogue(pointType, pointNum, sb );
                    // Copies whatever the native code wrote into the buffer; if it wrote nothing,
                    // errMsg becomes an empty string.
                    errMsg = sb.ToString();
                    return ret;
                }

                public int setCounterLimits(byte pointType, UInt16 pointNum, byte pli, UInt32 limitVal, byte action)
                {
                    return SetCounterLimits(pointType, pointNum, pli, limitVal, action);
                }

                /// <summary>
                /// Forwards unchanged; periodicRate is 16 bits and periodicLogOffset is 32 bits,
                /// matching the extern declaration.
                /// </summary>
                public int setPointArchive1_1_1_2(byte pointType, UInt16 pointNum, UInt16 periodicRate, UInt32 periodicLogOffset)
                {


                    return SetPointArchive1_1_1_2(pointType, pointNum, periodicRate, periodicLogOffset);
                }

                public int setBinaryStates(byte pointType, UInt16 pointNum, byte state0Action, UInt32 state0Persistence, byte state1Action, UInt32 state1Persistence)
                {
                    return SetBinaryStates(pointType, pointNum, state0Action, state0Persistence, state1Action, state1Persistence);
                }

                public int setRoC(byte pointType, UInt16 pointNum, UInt32 rocPeriod, byte rocTimebase, UInt32 rocPointNumber, UInt32 rocNoChangePeriod, float noChangeDeadband, UInt32 noChangePointNum)
                {
                    return SetRoC(pointType, pointNum, rocPeriod,
                                rocTimebase, rocPointNumber, rocNoChangePeriod, noChangeDeadband, noChangePointNum);
                }

                /// <summary>
                /// pointNum is UInt16 here but widened to UInt32 for SetObjectFlagActions, so
                /// values above 65535 cannot be passed through this wrapper.
                /// </summary>
                public int setObjectFlagActions(byte pointType, UInt16 pointNum, byte bit0Action, byte bit1Action, byte bit2Action, byte bit3Action, byte bit4Action, byte bit5Action, byte bit6Action, byte bit7Action)
                { 
                   return SetObjectFlagActions(pointType, pointNum, bit0Action, bit1Action, bit2Action, bit3Action, bit4Action,
                    bit5Action, bit6Action, bit7Action);
                }

                /// <summary>
                /// The path string is passed to the native function as given, with no checks in
                /// this class, and the native status code is returned unchanged.
                /// </summary>
                public int createICFile(String filepath)
                {
                    return CreateICFile(filepath);
                }

                /// <summary>
                /// Forwards the path to the native import and returns its status code without
                /// interpreting it.
                /// </summary>
                public int importICFile(String filepath)
                {
                    return ImportICFile(filepath);
                }

                /// <summary>
                /// Forwards the path to the native HTML generator; the returned int goes back to
                /// the caller unchanged.
                /// </summary>
                public int generateHTMLFile(String filepath)
                {
                   return GenerateHTMLFile(filepath);
                }
      }
}
