/*
 * Reads one port's MAC counters from a held WMI object, casting the named property to UInt64 on
 * every read. The receive and transmit sides each have totals, counts by address type, packet size
 * buckets and error counts, and LastUpdate and TimeNow are read the same way. Because a failed
 * read yields 0, a counter can appear to drop to 0 between two readings, and any difference a
 * caller computes must allow for that.
 */
using System;
using System.Management;

namespace Velnedor.WMI.EFX
{

	/// <summary>
	/// Wraps one EFX_MacXmac management object, the MAC statistics of a port whose MAC reports under
	/// this class (EFX_Mac names the same counters differently). Each property reads a value from
	/// that object when it is called; nothing is cached.
	/// </summary>
	public class EFX_MacXmac : EFX
	{
		/// <summary>
		/// Construction goes through SetWmiObject, so a null object fails here rather than at the
		/// first property read.
		/// </summary>
		public EFX_MacXmac(ManagementObject mo)
		{
			SetWmiObject(mo);
		}

		/// <summary>
		/// A null object is rejected here, so every property getter can index wmiObj without a null
		/// check.
		/// </summary>
		public void SetWmiObject(ManagementObject mo)
		{
			if (mo == null) {
				throw new ArgumentNullException("mo");
			}
			// Replacing the object redirects every property to the new one, because no value is
			// kept between reads.
			wmiObj = mo;
		}

		/// <summary>
		/// As in EFX_Mac, a counter that cannot be read returns 0 instead of throwing, so a 0 can mean
		/// either a true zero or a failed read. Only a ManagementException is caught.
		/// </summary>
		public UInt64 LastUpdate {
			get {
				try {
					return (UInt64)wmiObj["LastUpdate"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TimeNow {
			get {
				try {
					return (UInt64)wmiObj["TimeNow"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Example: a difference of 2,000,000 octets between two readings taken 2 seconds apart is
		/// 1,000,000 octets per second.
		/// </summary>
		public UInt64 RxOctets {
			get {
				try {
					return (UInt64)wmiObj["RxOctets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// The unicast, multicast and broadcast counts below split received packets by destination
		/// address type.
		/// </summary>
		public UInt64 RxPkts {
			get {
				try {
					return (UInt64)wmiObj["RxPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxUnicastPkts {
			get {
				try {
					return (UInt64)wmiObj["RxUnicastPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxMulticastPkts {
			get {
				try {
					return (UInt64)wmiObj["RxMulticastPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxBroadcastPkts {
			get {
				try {
					return (UInt64)wmiObj["RxBroadcastPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Pause frames are the Ethernet flow-control frames a link partner sends to halt
		/// transmission for a while.
		/// </summary>
		public UInt64 RxPausePkts {
			get {
				try {
					return (UInt64)wmiObj["RxPausePkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Exactly 64-octet packets; the size buckets run up to RxPkts15xxToMaxOctets.
		/// </summary>
		public UInt64 RxPkts64Octets {
			get {
				try {
					return (UInt64)wmiObj["RxPkts64Octets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Each bucket covers an inclusive range, so 65-octet and 127-octet packets both count
		/// here.
		/// </summary>
		public UInt64 RxPkts65To127Octets {
			get {
				try {
					return (UInt64)wmiObj["RxPkts65To127Octets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxPkts128To255Octets {
			get {
				try {
					return (UInt64)wmiObj["RxPkts128To255Octets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxPkts256To511Octets {
			get {
				try {
					return (UInt64)wmiObj["RxPkts256To511Octets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxPkts512To1023Octets {
			get {
				try {
					return (UInt64)wmiObj["RxPkts512To1023Octets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// "15xx" is kept as it appears in the WMI property name.
		/// </summary>
		public UInt64 RxPkts1024To15xxOctets {
			get {
				try {
					return (UInt64)wmiObj["RxPkts1024To15xxOctets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxPkts15xxToMaxOctets {
			get {
				try {
					return (UInt64)wmiObj["RxPkts15xxToMaxOctets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Packets received without error, so RxPkts less this is the bad packet count.
		/// </summary>
		public UInt64 RxPktsOk {
			get {
				try {
					return (UInt64)wmiObj["RxPktsOk"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Frames whose frame check sequence did not match.
		/// </summary>
		public UInt64 RxFcsErrorPkts {
			get {
				try {
					return (UInt64)wmiObj["RxFcsErrorPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxAlignError {
			get {
				try {
					return (UInt64)wmiObj["RxAlignError"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxLengthError {
			get {
				try {
					return (UInt64)wmiObj["RxLengthError"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Physical-layer coding errors seen while a frame was being received.
		/// </summary>
		public UInt64 RxSymbolError {
			get {
				try {
					return (UInt64)wmiObj["RxSymbolError"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// In Ethernet terms, jabber is an over-long frame with a bad check sequence, while
		/// RxOversizePkts counts over-long frames that are otherwise well formed.
		/// </summary>
		public UInt64 RxJabberPkts {
			get {
				try {
					return (UInt64)wmiObj["RxJabberPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxOversizePkts {
			get {
				try {
					return (UInt64)wmiObj["RxOversizePkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Frames shorter than 64 octets but otherwise well formed; RxUndersizeFcsErrorPkts counts
		/// the short frames that also fail the check sequence.
		/// </summary>
		public UInt64 RxUndersizePkts {
			get {
				try {
					return (UInt64)wmiObj["RxUndersizePkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxUndersizeFcsErrorPkts {
			get {
				try {
					return (UInt64)wmiObj["RxUndersizeFcsErrorPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxDropEvents {
			get {
				try {
					return (UInt64)wmiObj["RxDropEvents"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// The transmit counters mirror the receive ones, so the same rate arithmetic applies.
		/// </summary>
		public UInt64 TxOctets {
			get {
				try {
					return (UInt64)wmiObj["TxOctets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxPkts {
			get {
				try {
					return (UInt64)wmiObj["TxPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxUnicastPkts {
			get {
				try {
					return (UInt64)wmiObj["TxUnicastPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxMulticastPkts {
			get {
				try {
					return (UInt64)wmiObj["TxMulticastPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxBroadcastPkts {
			get {
				try {
					return (UInt64)wmiObj["TxBroadcastPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxPausePkts {
			get {
				try {
					return (UInt64)wmiObj["TxPausePkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxPkts64Octets {
			get {
				try {
					return (UInt64)wmiObj["TxPkts64Octets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxPkts65To127Octets {
			get {
				try {
					return (UInt64)wmiObj["TxPkts65To127Octets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxPkts128To255Octets {
			get {
				try {
					return (UInt64)wmiObj["TxPkts128To255Octets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxPkts256To511Octets {
			get {
				try {
					return (UInt64)wmiObj["TxPkts256To511Octets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxPkts512To1023Octets {
			get {
				try {
					return (UInt64)wmiObj["TxPkts512To1023Octets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxPkts1024To15xxOctets {
			get {
				try {
					return (UInt64)wmiObj["TxPkts1024To15xxOctets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxPkts15xxToMaxOctets {
			get {
				try {
					return (UInt64)wmiObj["TxPkts15xxToMaxOctets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxOversizePkts {
			get {
				try {
					return (UInt64)wmiObj["TxOversizePkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxUndersizePkts {
			get {
				try {
					return (UInt64)wmiObj["TxUndersizePkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxIpSrcErrPkts {
			get {
				try {
					return (UInt64)wmiObj["TxIpSrcErrPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxMacSrcErrPkts {
			get {
				try {
					return (UInt64)wmiObj["TxMacSrcErrPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}
	}
}
