/*
 * Wraps a native configuration library, sfgpxe.dll, that reads and changes per-port settings of a
 * PCI network device, and prints a summary of the current values. sfgpxe_init_sam_with_subtype
 * returns an IntPtr context, and every other entry point takes that context as its first argument,
 * so init has to run first; sfgpxe_fini_sam takes the same handle when the caller is done with it.
 * Most settings have a _get, _set and _supported trio, and two also have a _valid check. The
 * nested enums name the raw numbers those calls exchange. Report reads a fixed subset of the
 * settings through the handle and writes them to the console.
 */
namespace Velnedor.Sam
{
  using System;
  using System.Runtime.InteropServices;
  using System.Text;

  /// <summary>
  /// Every member is static, so the class keeps no state of its own; the only state shared between
  /// calls is the native context handle, which the caller holds and passes back on each call.
  /// </summary>
  public class Wgpxe
  {
    #region DllImports

    /// <summary>
    /// Creates the native context for one port, chosen by pci_device_id and port_index. Both config
    /// buffers are marked [In], so the native side can read their bytes but nothing it writes is
    /// copied back to managed code. Each _len argument tells the native code how many bytes to read
    /// and is not checked here against the array's real length. outputLevel is one of the LogType
    /// values below, sent as a 32-bit unsigned number. The returned IntPtr is the handle for every
    /// call that follows.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern IntPtr sfgpxe_init_sam_with_subtype(uint pci_device_id, uint port_index, uint subtype, [In] byte[] expcfg_buffer, int expcfg_buffer_len, [In] byte[] dyncfg_buffer, int dyncfg_buffer_len, LogType outputLevel);

    /// <summary>
    /// Takes the context made by sfgpxe_init_sam_with_subtype and returns nothing. The IntPtr is
    /// passed as a plain value, so the caller's variable still holds the same handle afterwards,
    /// and clearing it is left to the caller.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern void sfgpxe_fini_sam(IntPtr ctxt);

    /// <summary>
    /// Because the array is [In, Out], whatever the native side writes into it is visible to the
    /// caller after the call. The marshaller sends only a pointer, so length is how the native code
    /// learns how much room the caller is offering. The int result is returned unchanged and is
    /// given no meaning here.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int sfgpxe_get_expcfg(IntPtr ctxt, [In, Out] byte[] buffer, int length);

    /// <summary>
    /// Uses the same buffer contract as sfgpxe_get_expcfg, but for the other of the two config
    /// blocks that init accepted.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int sfgpxe_get_dyncfg(IntPtr ctxt, [In, Out] byte[] buffer, int length);

    /// <summary>
    /// Each _get takes its value by ref, so the marshaller passes a pointer to the caller's
    /// variable and anything the native code stores there is visible after the call. The variable's
    /// width, one byte here, has to match what the native side writes. Report relies on this shape
    /// for every numeric setting it prints.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_boot_image_get(IntPtr ctxt, ref byte Value);

    /// <summary>
    /// Each _set takes its value by value, so the only thing that comes back is the int result.
    /// boot_image enum values are int and must be cast to byte; 0 to 3 all fit.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_boot_image_set(IntPtr ctxt, byte Value);

    /// <summary>
    /// Each _supported takes only the handle, so its int result is the whole answer. Report never
    /// calls any of them before it reads.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_boot_image_supported(IntPtr ctxt);

    /// <summary>
    /// The byte read here matches the link_speed enum numbering, so 0 means _AUTO and 3 means
    /// _100M.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_link_speed_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_link_speed_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_link_speed_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_linkup_delay_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_linkup_delay_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_linkup_delay_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_banner_delay_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_banner_delay_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_banner_delay_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_bootskip_delay_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_bootskip_delay_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_bootskip_delay_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_boot_type_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_boot_type_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_boot_type_supported(IntPtr ctxt);

    /// <summary>
    /// pfiov has the same get, set and supported trio as the other byte settings, but Report does
    /// not read it.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_pfiov_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_pfiov_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_pfiov_supported(IntPtr ctxt);

    /// <summary>
    /// pf_count, msix_limit, vf_msix_limit, vi_count and port travel as 16-bit ushort. That width
    /// lets a value such as msix_limit._1024 survive the cast, since 1024 does not fit in a byte.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_pf_count_get(IntPtr ctxt, ref ushort Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_pf_count_set(IntPtr ctxt, ushort Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_pf_count_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_msix_limit_get(IntPtr ctxt, ref ushort Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_msix_limit_set(IntPtr ctxt, ushort Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_msix_limit_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_sriov_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_sriov_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_sriov_supported(IntPtr ctxt);

    /// <summary>
    /// vf_count is only one byte wide even though pf_count above is a ushort, so through this call
    /// it ranges from 0 to 255.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_vf_count_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_vf_count_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_vf_count_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_vf_msix_limit_get(IntPtr ctxt, ref ushort Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_vf_msix_limit_set(IntPtr ctxt, ushort Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_vf_msix_limit_supported(IntPtr ctxt);

    /// <summary>
    /// port_mode travels as a 32-bit uint while the port_mode enum is int. The cast keeps the bit
    /// pattern, so port_mode._Default, which is -1, arrives as 4294967295.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_port_mode_get(IntPtr ctxt, ref uint Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_port_mode_set(IntPtr ctxt, uint Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_port_mode_supported(IntPtr ctxt);

    /// <summary>
    /// Like gpxe_pf_vlans_valid further down, this takes a candidate value the same way its _set
    /// does, by value, and returns only an int; nothing is written back to the caller.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_port_mode_valid(IntPtr ctxt, uint Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_firmware_variant_get(IntPtr ctxt, ref uint Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_firmware_variant_set(IntPtr ctxt, uint Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_firmware_variant_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_ocsd_get(IntPtr ctxt, ref uint Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_ocsd_set(IntPtr ctxt, uint Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_ocsd_supported(IntPtr ctxt);

    /// <summary>
    /// insecure_filters, mac_spoofing and change_mac are the only settings that travel as a signed
    /// 16-bit short.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_insecure_filters_get(IntPtr ctxt, ref short Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_insecure_filters_set(IntPtr ctxt, short Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_insecure_filters_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_mac_spoofing_get(IntPtr ctxt, ref short Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_mac_spoofing_set(IntPtr ctxt, short Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_mac_spoofing_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_change_mac_get(IntPtr ctxt, ref short Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_change_mac_set(IntPtr ctxt, short Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_change_mac_supported(IntPtr ctxt);

    /// <summary>
    /// A StringBuilder passed without ref is marshalled as a writable ANSI buffer sized by its
    /// capacity. The function gets no length argument, so the capacity the caller picks is the only
    /// room provided; Report uses 255.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_pf_vlans_get(IntPtr ctxt, StringBuilder Value);

    /// <summary>
    /// String setters send a null-terminated ANSI copy of the text because of CharSet.Ansi.
    /// Characters that the current ANSI code page lacks cannot survive that conversion unchanged.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_pf_vlans_set(IntPtr ctxt, string Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_pf_vlans_supported(IntPtr ctxt);

    /// <summary>
    /// Takes the VLAN text in the same ANSI form as gpxe_pf_vlans_set and returns only an int.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_pf_vlans_valid(IntPtr ctxt, string Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_switch_mode_get(IntPtr ctxt, ref uint Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_switch_mode_set(IntPtr ctxt, uint Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_switch_mode_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_rx_dc_size_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_rx_dc_size_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_rx_dc_size_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_tx_dc_size_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_tx_dc_size_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_tx_dc_size_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_vi_count_get(IntPtr ctxt, ref ushort Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_vi_count_set(IntPtr ctxt, ushort Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_vi_count_supported(IntPtr ctxt);

    /// <summary>
    /// rate_limits uses the same StringBuilder-out, string-in pair as pf_vlans, but Report does not
    /// read it.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_rate_limits_get(IntPtr ctxt, StringBuilder Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_rate_limits_set(IntPtr ctxt, string Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_rate_limits_supported(IntPtr ctxt);

    /// <summary>
    /// event_merge_timeout is one of the 32-bit uint settings, along with port_mode,
    /// firmware_variant, ocsd and switch_mode.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_event_merge_timeout_get(IntPtr ctxt, ref uint Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_event_merge_timeout_set(IntPtr ctxt, uint Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_event_merge_timeout_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_initiator_dhcp_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_initiator_dhcp_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_initiator_dhcp_supported(IntPtr ctxt);

    /// <summary>
    /// The ip, netmask, gateway and dns pairs move a GpxeInAddr struct. _get takes it by ref, so
    /// the native side writes into the caller's struct; _set takes it by value, so a copy goes in.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_ip_get(IntPtr ctxt, ref GpxeInAddr Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_ip_set(IntPtr ctxt, GpxeInAddr Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_ip_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_netmask_get(IntPtr ctxt, ref GpxeInAddr Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_netmask_set(IntPtr ctxt, GpxeInAddr Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_netmask_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_gateway_get(IntPtr ctxt, ref GpxeInAddr Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_gateway_set(IntPtr ctxt, GpxeInAddr Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_gateway_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_dns_get(IntPtr ctxt, ref GpxeInAddr Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_dns_set(IntPtr ctxt, GpxeInAddr Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_dns_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_initiator_iqn_dhcp_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_initiator_iqn_dhcp_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_initiator_iqn_dhcp_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_initiator_iqn_get(IntPtr ctxt, StringBuilder Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_initiator_iqn_set(IntPtr ctxt, string Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_initiator_iqn_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_lun_retries_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_lun_retries_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_lun_retries_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_target_dhcp_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_target_dhcp_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_target_dhcp_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_server_name_get(IntPtr ctxt, StringBuilder Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_server_name_set(IntPtr ctxt, string Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_server_name_supported(IntPtr ctxt);

    /// <summary>
    /// port is a ushort, so any value from 0 to 65535 can be sent without truncation.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_port_get(IntPtr ctxt, ref ushort Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_port_set(IntPtr ctxt, ushort Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_port_supported(IntPtr ctxt);

    /// <summary>
    /// lun is the only setting that travels as a 64-bit ulong.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_lun_get(IntPtr ctxt, ref ulong Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_lun_set(IntPtr ctxt, ulong Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_lun_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_target_name_get(IntPtr ctxt, StringBuilder Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_target_name_set(IntPtr ctxt, string Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_target_name_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_dhcp_vendor_class_get(IntPtr ctxt, StringBuilder Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_dhcp_vendor_class_set(IntPtr ctxt, string Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_dhcp_vendor_class_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_chap_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_chap_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_chap_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_username_get(IntPtr ctxt, StringBuilder Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_username_set(IntPtr ctxt, string Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_username_supported(IntPtr ctxt);

    /// <summary>
    /// password and reverse_password follow the same text pattern: a StringBuilder buffer for _get
    /// and an ANSI string for _set.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_password_get(IntPtr ctxt, StringBuilder Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_password_set(IntPtr ctxt, string Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_password_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_chap_target_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_chap_target_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_chap_target_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_reverse_username_get(IntPtr ctxt, StringBuilder Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_reverse_username_set(IntPtr ctxt, string Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_reverse_username_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_reverse_password_get(IntPtr ctxt, StringBuilder Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_reverse_password_set(IntPtr ctxt, string Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_reverse_password_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_mpio_priority_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_mpio_priority_set(IntPtr ctxt, byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_mpio_priority_supported(IntPtr ctxt);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_mpio_attempts_get(IntPtr ctxt, ref byte Value);

    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_mpio_attempts_set(IntPtr ctxt, byte Value);

    /// <summary>
    /// mpio_attempts, like mpio_priority, is a one-byte value with the usual get, set and supported
    /// trio.
    /// </summary>
    [DllImport("sfgpxe.dll", CharSet = CharSet.Ansi)]
    public static extern int gpxe_mpio_attempts_supported(IntPtr ctxt);

    #endregion DllImports

    #region Types
    /// <summary>
    /// Names for the raw port_mode numbers. gpxe_port_mode_get and _set carry them as uint, so
    /// values must be cast in both directions.
    /// </summary>
    public enum port_mode : int
    {
        _4x10G = 0,
        _2x40G = 1,
        _1x10G = 2,
        _2x10G = 3,
        _1x40G = 4,
        /// <summary>
        /// _unrecognised_value sits at 5, between the other modes, so numbering does not follow the
        /// declaration order of the modes around it.
        /// </summary>
        _unrecognised_value = 5,
        _4x10G_cage1 = 6,
        _4x10G_cage2 = 7,
        /// <summary>
        /// When cast to the uint that the native calls take, this becomes 0xFFFFFFFF.
        /// </summary>
        _Default = -1,
    }

    /// <summary>
    /// Used with the byte-sized boot_image calls; all four values fit in a byte.
    /// </summary>
    public enum boot_image : int
    {
        _UEFI_OptionROM = 0,
        _OptionROM = 1,
        _UEFI = 2,
        _DISABLED = 3,
    }

    /// <summary>
    /// Numbered to match what gpxe_link_speed_get writes into its byte. Report prints the number,
    /// so a stored _1G shows as 2.
    /// </summary>
    public enum link_speed : int
    {
        _AUTO = 0,
        _10G = 1,
        _1G = 2,
        _100M = 3,
    }

    /// <summary>
    /// Only 0 and 2 are named. A read of 1 can still be cast to boot_type, but the result matches
    /// no member.
    /// </summary>
    public enum boot_type : int
    {
        _PXE = 0,
        _DISABLED = 2,
    }

    /// <summary>
    /// Member names equal their values, so casting msix_limit._8 gives 8. Enum.GetValues returns
    /// them sorted by value, not in this declaration order.
    /// </summary>
    public enum msix_limit : int
    {
        _16 = 16,
        _32 = 32,
        _512 = 512,
        _8 = 8,
        _64 = 64,
        _128 = 128,
        _256 = 256,
        _1024 = 1024,
    }

    /// <summary>
    /// Named the same way as msix_limit but spans 1 to 256; both are carried as ushort by their
    /// _get and _set calls.
    /// </summary>
    public enum vf_msix_limit : int
    {
        _16 = 16,
        _1 = 1,
        _2 = 2,
        _4 = 4,
        _32 = 32,
        _8 = 8,
        _64 = 64,
        _128 = 128,
        _256 = 256,
    }

    /// <summary>
    /// No member has the value 3. _auto is -1, which the uint-typed firmware_variant calls see as
    /// 4294967295.
    /// </summary>
    public enum firmware_variant : int
    {
        _full_feature = 0,
        _ultra_low_latency = 1,
        _capture_packed_stream = 2,
        _capture_packed_stream_hash1 = 4,
        _rules_engine = 5,
        _auto = -1,
    }

    /// <summary>
    /// Report prints ocsd as its uint number, so a line reading 1 corresponds to _Enabled.
    /// </summary>
    public enum ocsd : int
    {
        _Disabled = 0,
        _Enabled = 1,
    }

    /// <summary>
    /// Values run 0 to 4 with no gaps and are carried as uint by gpxe_switch_mode_get and _set.
    /// </summary>
    public enum switch_mode : int
    {
        _default = 0,
        _sriov = 1,
        _partitioning = 2,
        _partitioning_with_sriov = 3,
        _pfiov = 4,
    }

    /// <summary>
    /// Member names are not the stored numbers: rx_dc_size._8 is 3, so (byte)rx_dc_size._8 sends 3,
    /// and a Report line of rx_dc_size = 4 corresponds to _16.
    /// </summary>
    public enum rx_dc_size : int
    {
        _8 = 3,
        _16 = 4,
        _32 = 5,
        _64 = 6,
    }

    /// <summary>
    /// Uses the same name-to-number mapping as rx_dc_size, for the tx_dc_size calls.
    /// </summary>
    public enum tx_dc_size : int
    {
        _8 = 3,
        _16 = 4,
        _32 = 5,
        _64 = 6,
    }

    /// <summary>
    /// Passed to sfgpxe_init_sam_with_subtype as outputLevel. Apart from silent and always, each
    /// level is a single distinct bit: 1, 2, 4 and 8.
    /// </summary>
    public enum LogType : uint
    {
        /// <summary>
        /// All 32 bits are set, so this value contains every bit that any other level has.
        /// </summary>
        sfgpxe_lt_always = 0xFFFFFFFF,
        sfgpxe_lt_silent = 0,
        sfgpxe_lt_error = 1,
        sfgpxe_lt_warning = 2,
        sfgpxe_lt_normal = 4,
        sfgpxe_lt_verbose = 8,
    }
    #endregion Types

    #region Report and Helpers
    /// <summary>
    /// Prints 23 settings, one per line, in the form "  name = value" with two leading spaces; ctxt
    /// must be a handle from sfgpxe_init_sam_with_subtype. pfiov, rate_limits and the addressing
    /// and target settings are not included. Each block has its own braces so the name desired can
    /// be reused with a different type. Values print as raw numbers rather than enum names.
    /// </summary>
    public static void Report(IntPtr ctxt)
    {
      { // boot_image
        // The start value of 0 matters because the int returned by the get is discarded. If the
        // native call writes nothing, 0 is what gets printed, and it looks the same as a stored 0.
        byte desired = 0;
        Wgpxe.gpxe_boot_image_get(ctxt, ref desired);
        System.Console.WriteLine("  boot_image = {0}", desired);
      }

      { // link_speed
        byte desired = 0;
        Wgpxe.gpxe_link_speed_get(ctxt, ref desired);
        System.Console.WriteLine("  link_speed = {0}", desired);
      }

      { // linkup_delay
        byte desired = 0;
        Wgpxe.gpxe_linkup_delay_get(ctxt, ref desired);
        System.Console.WriteLine("  linkup_delay = {0}", desired);
      }

      { // banner_delay
        byte desired = 0;
        Wgpxe.gpxe_banner_delay_get(ctxt, ref desired);
        System.Console.WriteLine("  banner_delay = {0}", desired);
      }

      { // bootskip_delay
        byte desired = 0;
        Wgpxe.gpxe_bootskip_delay_get(ctxt, ref desired);
        System.Console.WriteLine("  bootskip_delay = {0}", desired);
      }

      { // boot_type
        byte desired = 0;
        Wgpxe.gpxe_boot_type_get(ctxt, ref desired);
        System.Console.WriteLine("  boot_type = {0}", desired);
      }

      { // pf_count
        // The local is ushort because gpxe_pf_count_get takes ref ushort; a ref argument must
        // match the parameter type exactly, so each import fixes the type of its local.
        ushort desired = 0;
        Wgpxe.gpxe_pf_count_get(ctxt, ref desired);
        System.Console.WriteLine("  pf_count = {0}", desired);
      }

      { // msix_limit
        ushort desired = 0;
        Wgpxe.gpxe_msix_limit_get(ctxt, ref desired);
        System.Console.WriteLine("  msix_limit = {0}", desired);
      }

      { // sriov
        byte desired = 0;
        Wgpxe.gpxe_sriov_get(ctxt, ref desired);
        System.Console.WriteLine("  sriov = {0}", desired);
      }

      { // vf_count
        byte desired = 0;
        Wgpxe.gpxe_vf_count_get(ctxt, ref desired);
        System.Console.WriteLine("  vf_count = {0}", desired);
      }

      { // vf_msix_limit
        ushort desired = 0;
        Wgpxe.gpxe_vf_msix_limit_get(ctxt, ref desired);
        System.Console.WriteLine("  vf_msix_limit = {0}", desired);
      }

      { // port_mode
        // Printed as uint, so port_mode._Default would show as 4294967295 rather than -1.
        uint desired = 0;
        Wgpxe.gpxe_port_mode_get(ctxt, ref desired);
        System.Console.WriteLine("  port_mode = {0}", desired);
      }

      { // firmware_variant
        uint desired = 0;
        Wgpxe.gpxe_firmware_variant_get(ctxt, ref desired);
        System.Console.WriteLine("  firmware_variant = {0}", desired);
      }

      { // ocsd
        uint desired = 0;
        Wgpxe.gpxe_ocsd_get(ctxt, ref desired);
        System.Console.WriteLine("  ocsd = {0}", desired);
      }

      { // insecure_filters
        // Locals of type short print signed, so a negative stored value keeps its minus sign.
        short desired = 0;
        Wgpxe.gpxe_insecure_filters_get(ctxt, ref desired);
        System.Console.WriteLine("  insecure_filters = {0}", desired);
      }

      { // mac_spoofing
        short desired = 0;
        Wgpxe.gpxe_mac_spoofing_get(ctxt, ref desired);
        System.Console.WriteLine("  mac_spoofing = {0}", desired);
      }

      { // change_mac
        short desired = 0;
        Wgpxe.gpxe_change_mac_get(ctxt, ref desired);
        System.Console.WriteLine("  change_mac = {0}", desired);
      }

      { // pf_vlans
        // A capacity of 255 sets the size of the buffer the native side receives. Since
        // gpxe_pf_vlans_get has no length argument, this figure is its whole allowance.
        StringBuilder desired = new StringBuilder(255);
        Wgpxe.gpxe_pf_vlans_get(ctxt, desired);
        // ToString returns the text up to the terminating null that the native side wrote.
        System.Console.WriteLine("  pf_vlans = {0}", desired.ToString());
      }

      { // switch_mode
        uint desired = 0;
        Wgpxe.gpxe_switch_mode_get(ctxt, ref desired);
        System.Console.WriteLine("  switch_mode = {0}", desired);
      }

      { // rx_dc_size
        byte desired = 0;
        Wgpxe.gpxe_rx_dc_size_get(ctxt, ref desired);
        System.Console.WriteLine("  rx_dc_size = {0}", desired);
      }

      { // tx_dc_size
        byte desired = 0;
        Wgpxe.gpxe_tx_dc_size_get(ctxt, ref desired);
        System.Console.WriteLine("  tx_dc_size = {0}", desired);
      }

      { // vi_count
        ushort desired = 0;
        Wgpxe.gpxe_vi_count_get(ctxt, ref desired);
        System.Console.WriteLine("  vi_count = {0}", desired);
      }

      { // event_merge_timeout
        // This is the last setting Report reads. Report does not call sfgpxe_fini_sam, so the
        // handle is still the caller's responsibility after it returns.
        uint desired = 0;
        Wgpxe.gpxe_event_merge_timeout_get(ctxt, ref desired);
        System.Console.WriteLine("  event_merge_timeout = {0}", desired);
      }
    }
    #endregion // Report and Helpers
  }
}
