using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Medina;
using Microsoft.CSharp.RuntimeBinder;

namespace Support
{
	/// <summary>
	/// A poll that writes a numeric value of type <typeparamref name="T"/> to a point.
	/// </summary>
	internal class PointValueWritePoll<T> : MedinaMessagePoll where T : struct
	{
		private Point _point;
		private T _value;

		public PointValueWritePoll(int groupAddress, int outstationNumber, bool isAlternate, Point point, T value)
			: base(groupAddress, outstationNumber, isAlternate)
		{
			_messageName = StringResources.ReadString(30573);
			_messageIdent = StringResources.ReadString(30602);
			_point = point;
			_value = value;
		}//constructor

		public override byte[] Encode()
		{
			byte typeCode = (byte)ConstantResources.ReadInt32(6548);

			// Add the standard message base:
			EncodeMessageStart((char)ConstantResources.ReadInt32(6552));

			// Add the acp
			_buf.Add(Convert.ToByte((char)ConstantResources.ReadInt32(6556)));

			// Add the point
			AddPointId(_point);

			// Add the value type
			object boxed = _value;
			if (boxed is float)
			{
				typeCode = (byte)ConstantResources.ReadInt32(6560);
			}
			else if (boxed is double)
			{
				typeCode = (byte)ConstantResources.ReadInt32(6564);
			}
			else
			{
				if (boxed is int | boxed is short | boxed is int | boxed is long)
				{
					typeCode = (byte)(typeCode + ConstantResources.ReadInt32(6568));
				}

				if (boxed is short | boxed is ushort)
				{
					typeCode = (byte)(typeCode + ConstantResources.ReadInt32(6572));
				}
				else if (boxed is int | boxed is uint)
				{
					typeCode = (byte)(typeCode + ConstantResources.ReadInt32(6576));
				}
				else if (boxed is long | boxed is ulong)
				{
					typeCode = (byte)(typeCode + ConstantResources.ReadInt32(6580));
				}
			}
			_buf.Add(typeCode);

			// Add the value bytes
			if (CallSiteCache.WriteSite == null)
			{
				CSharpArgumentInfo[] writeArgs = new CSharpArgumentInfo[2];
				writeArgs[0] = CSharpArgumentInfo.Create((CSharpArgumentInfoFlags)ConstantResources.ReadInt32(6596), null);
				writeArgs[1] = CSharpArgumentInfo.Create((CSharpArgumentInfoFlags)ConstantResources.ReadInt32(6604), null);
				CallSiteCache.WriteSite = CallSite<Action<CallSite, PointValueWritePoll<T>, object>>.Create(
					Binder.InvokeMember((CSharpBinderFlags)ConstantResources.ReadInt32(6584), StringResources.ReadString(30503), null, typeof(PointValueWritePoll<T>), writeArgs));
			}

			if (CallSiteCache.ConvertSite == null)
			{
				CSharpArgumentInfo[] convertArgs = new CSharpArgumentInfo[2];
				convertArgs[0] = CSharpArgumentInfo.Create((CSharpArgumentInfoFlags)ConstantResources.ReadInt32(6620), null);
				convertArgs[1] = CSharpArgumentInfo.Create((CSharpArgumentInfoFlags)ConstantResources.ReadInt32(6628), null);
				CallSiteCache.ConvertSite = CallSite<Func<CallSite, Type, object, object>>.Create(
					Binder.InvokeMember((CSharpBinderFlags)ConstantResources.ReadInt32(6608), StringResources.ReadString(30528), null, typeof(PointValueWritePoll<T>), convertArgs));
			}

			object valueBytes = CallSiteCache.ConvertSite.Target(CallSiteCache.ConvertSite, typeof(BitConverter), boxed);
			CallSiteCache.WriteSite.Target(CallSiteCache.WriteSite, this, valueBytes);

			return _buf.ToArray<byte>();
		}//Encode method

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(base.ToString());

			sb.Append(StringResources.ReadString(30545) + _point.ToString() + StringResources.ReadString(30564) + _value.ToString());

			return sb.ToString();
		}//ToString method

		private static class CallSiteCache
		{
			public static CallSite<Func<CallSite, Type, object, object>> ConvertSite;
			public static CallSite<Action<CallSite, PointValueWritePoll<T>, object>> WriteSite;
		}//class CallSiteCache
	}//class PointValueWritePoll
}//namespace Support
