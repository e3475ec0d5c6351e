/*
 * Stands in for sfgpxe.dll, the boot ROM configuration library that Velnedor.Sam.Wgpxe
 * (Velnedor/src/Sam/Wgpxe.cs) wraps: only the functions that Port.cs and VelnedorSam's
 * BootRomOptions*.cs call.
 *
 * sfgpxe_init_sam_with_subtype reads the expansion ROM configuration (EFX_Bootrom's
 * ReadBootromCfg) and the dynamic configuration (EFX_Nvram's ReadDynamicCfg) into a context,
 * each gpxe_<setting>_get/_set works on that context, and sfgpxe_get_expcfg/_dyncfg write it
 * back out. The layout of both blobs is this stand-in's own:
 *
 *   "EXPC" (expansion ROM) or "DYNC" (dynamic), then records of
 *   tag (1 byte), length (1 byte), value (length bytes), up to a tag of 0 or the buffer's end.
 *
 * Numbers are little-endian of their declared width, addresses are the 32-bit value as the
 * caller gives it, strings have no terminating NUL. A setting is supported when its blob
 * carries it; the tags are listed below. Records with other tags are kept and written back.
 *
 * Return codes as the callers read them: 0 success, 22 (EINVAL) a bad value or context,
 * 129 a setting the configuration does not carry. The device id, port and subtype select the
 * configuration on real boards; here the blobs themselves say what the board has.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

#define GPXE_OK 0
#define GPXE_EINVAL 22
#define GPXE_ENOTSUP 129
#define GPXE_STRING_MAX 254 /* the callers' 255-byte buffers hold the NUL too */

enum blob { EXPCFG, DYNCFG, NO_BLOB };
static const char magic[2][4] = { { 'E', 'X', 'P', 'C' }, { 'D', 'Y', 'N', 'C' } };

struct record {
    unsigned char blob; /* NO_BLOB while the configuration does not carry this tag */
    unsigned char len;
    unsigned char value[255];
};

struct sam {
    int loaded[2];
    struct record tag[256];
};

typedef struct { uint32_t in_addr; } gpxe_in_addr; /* Velnedor.GpxeInAddr */

static int load(struct sam *c, enum blob b, const unsigned char *buf, int len)
{
    int i = 4;

    if (buf == NULL || len < 4 || memcmp(buf, magic[b], 4) != 0)
        return 0;
    while (i + 2 <= len && buf[i] != 0 && i + 2 + buf[i + 1] <= len) {
        struct record *r = &c->tag[buf[i]];
        r->blob = b;
        r->len = buf[i + 1];
        memcpy(r->value, buf + i + 2, r->len);
        i += 2 + r->len;
    }
    return c->loaded[b] = 1;
}

static int save(const struct sam *c, enum blob b, unsigned char *buf, int len)
{
    int t, i = 4;

    if (c == NULL || !c->loaded[b] || buf == NULL || len < 5)
        return GPXE_EINVAL;
    memset(buf, 0, len);
    memcpy(buf, magic[b], 4);
    for (t = 1; t < 256; t++) {
        const struct record *r = &c->tag[t];
        if (r->blob != b)
            continue;
        if (i + 2 + r->len >= len)
            return GPXE_EINVAL; /* no room left for the record and the end tag */
        buf[i] = (unsigned char)t;
        buf[i + 1] = r->len;
        memcpy(buf + i + 2, r->value, r->len);
        i += 2 + r->len;
    }
    return GPXE_OK;
}

void *sfgpxe_init_sam_with_subtype(uint32_t pci_device_id, uint32_t port_index, uint32_t subtype,
                                   const unsigned char *expcfg_buffer, int expcfg_buffer_len,
                                   const unsigned char *dyncfg_buffer, int dyncfg_buffer_len,
                                   uint32_t outputLevel)
{
    struct sam *c = malloc(sizeof *c);
    int t;

    if (c == NULL)
        return NULL;
    memset(c, 0, sizeof *c);
    for (t = 0; t < 256; t++)
        c->tag[t].blob = NO_BLOB;
    /* Without an expansion ROM configuration there is nothing to work on. */
    if (!load(c, EXPCFG, expcfg_buffer, expcfg_buffer_len)) {
        free(c);
        return NULL;
    }
    load(c, DYNCFG, dyncfg_buffer, dyncfg_buffer_len);
    return c;
}

void sfgpxe_fini_sam(void *ctxt)
{
    free(ctxt);
}

int sfgpxe_get_expcfg(void *ctxt, unsigned char *buffer, int length)
{
    return save(ctxt, EXPCFG, buffer, length);
}

int sfgpxe_get_dyncfg(void *ctxt, unsigned char *buffer, int length)
{
    return save(ctxt, DYNCFG, buffer, length);
}

static struct record *carried(struct sam *c, int tag)
{
    return c != NULL && c->tag[tag].blob != NO_BLOB ? &c->tag[tag] : NULL;
}

static int supported(struct sam *c, int tag)
{
    return carried(c, tag) != NULL;
}

static int get_num(struct sam *c, int tag, void *v, size_t width)
{
    struct record *r = carried(c, tag);

    if (c == NULL || v == NULL)
        return GPXE_EINVAL;
    if (r == NULL)
        return GPXE_ENOTSUP;
    if (r->len != width)
        return GPXE_EINVAL;
    memcpy(v, r->value, width);
    return GPXE_OK;
}

static int set_num(struct sam *c, int tag, const void *v, size_t width)
{
    struct record *r = carried(c, tag);

    if (c == NULL)
        return GPXE_EINVAL;
    if (r == NULL)
        return GPXE_ENOTSUP;
    r->len = (unsigned char)width;
    memcpy(r->value, v, width);
    return GPXE_OK;
}

static int get_str(struct sam *c, int tag, char *v)
{
    struct record *r = carried(c, tag);

    if (c == NULL || v == NULL)
        return GPXE_EINVAL;
    if (r == NULL)
        return GPXE_ENOTSUP;
    memcpy(v, r->value, r->len);
    v[r->len] = '\0';
    return GPXE_OK;
}

static int set_str(struct sam *c, int tag, const char *v)
{
    struct record *r = carried(c, tag);

    if (c == NULL || v == NULL || strlen(v) > GPXE_STRING_MAX)
        return GPXE_EINVAL;
    if (r == NULL)
        return GPXE_ENOTSUP;
    r->len = (unsigned char)strlen(v);
    memcpy(r->value, v, r->len);
    return GPXE_OK;
}

#define NUMBER(name, tag, type)                                                                 \
    int gpxe_##name##_get(struct sam *c, type *v) { return get_num(c, tag, v, sizeof(type)); } \
    int gpxe_##name##_set(struct sam *c, type v) { return set_num(c, tag, &v, sizeof(type)); } \
    int gpxe_##name##_supported(struct sam *c) { return supported(c, tag); }

#define STRING(name, tag)                                                            \
    int gpxe_##name##_get(struct sam *c, char *v) { return get_str(c, tag, v); }       \
    int gpxe_##name##_set(struct sam *c, const char *v) { return set_str(c, tag, v); } \
    int gpxe_##name##_supported(struct sam *c) { return supported(c, tag); }

/* Expansion ROM configuration */
NUMBER(boot_image, 1, uint8_t)
NUMBER(link_speed, 2, uint8_t)
NUMBER(linkup_delay, 3, uint8_t)
NUMBER(banner_delay, 4, uint8_t)
NUMBER(bootskip_delay, 5, uint8_t)
NUMBER(boot_type, 6, uint8_t)
NUMBER(initiator_dhcp, 7, uint8_t)
NUMBER(ip, 8, gpxe_in_addr)
NUMBER(netmask, 9, gpxe_in_addr)
NUMBER(gateway, 10, gpxe_in_addr)
NUMBER(dns, 11, gpxe_in_addr)
NUMBER(initiator_iqn_dhcp, 12, uint8_t)
STRING(initiator_iqn, 13)
NUMBER(lun_retries, 14, uint8_t)
NUMBER(target_dhcp, 15, uint8_t)
STRING(server_name, 16)
NUMBER(port, 17, uint16_t)
NUMBER(lun, 18, uint64_t)
STRING(target_name, 19)
STRING(dhcp_vendor_class, 20)
NUMBER(chap, 21, uint8_t)
STRING(username, 22)
STRING(password, 23)
NUMBER(chap_target, 24, uint8_t)
STRING(reverse_username, 25)
STRING(reverse_password, 26)
NUMBER(mpio_priority, 27, uint8_t)

/* Dynamic configuration */
NUMBER(pf_count, 64, uint16_t)
NUMBER(msix_limit, 65, uint16_t)
NUMBER(sriov, 66, uint8_t)
NUMBER(vf_count, 67, uint8_t)
NUMBER(vf_msix_limit, 68, uint16_t)
NUMBER(switch_mode, 69, uint32_t)
NUMBER(firmware_variant, 70, uint32_t)

/* Port modes: those of Wgpxe.port_mode but _unrecognised_value (5); 0xFFFFFFFF is the default. */
int gpxe_port_mode_valid(struct sam *c, uint32_t v)
{
    return (v <= 7 && v != 5) || v == 0xFFFFFFFFu ? GPXE_OK : GPXE_EINVAL;
}

int gpxe_port_mode_get(struct sam *c, uint32_t *v) { return get_num(c, 71, v, sizeof *v); }
int gpxe_port_mode_supported(struct sam *c) { return supported(c, 71); }
int gpxe_port_mode_set(struct sam *c, uint32_t v)
{
    return gpxe_port_mode_valid(c, v) != GPXE_OK ? GPXE_EINVAL : set_num(c, 71, &v, sizeof v);
}

/* PF VLANs: "", "none" or <PF 1 VLAN tag>,<PF 2 VLAN tag>... with tags 0 to 4094. */
int gpxe_pf_vlans_valid(struct sam *c, const char *v)
{
    if (v == NULL)
        return GPXE_EINVAL;
    if (*v == '\0' || strcasecmp(v, "none") == 0)
        return GPXE_OK;
    for (;;) {
        int digits = 0, tag = 0;
        while (*v >= '0' && *v <= '9' && digits < 5) {
            tag = tag * 10 + (*v++ - '0');
            digits++;
        }
        if (digits == 0 || tag > 4094)
            return GPXE_EINVAL;
        if (*v == '\0')
            return GPXE_OK;
        if (*v++ != ',')
            return GPXE_EINVAL;
    }
}

int gpxe_pf_vlans_get(struct sam *c, char *v) { return get_str(c, 72, v); }
int gpxe_pf_vlans_supported(struct sam *c) { return supported(c, 72); }
int gpxe_pf_vlans_set(struct sam *c, const char *v)
{
    return gpxe_pf_vlans_valid(c, v) != GPXE_OK ? GPXE_EINVAL : set_str(c, 72, v);
}
