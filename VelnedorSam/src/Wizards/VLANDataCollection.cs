namespace Velnedor.Sam.Wizards
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Collects data relating to (v)LANs.
    /// </summary>
    /// <remarks>
    /// <para>
    ///     This class allows you to collect data about virtual LANs. The data kept are VLAN tags, and IP address, mask, gateway and name information.
    /// </para>
    /// </remarks>
    internal class VLANDataCollection
    {
        /// <summary>
        /// Set only by Clear and reset on the first read of CollectionCleared, so a reader sees one
        /// clear at most once.
        /// </summary>
        private bool _collectionCleared = false;
        private bool _allowDefault = false;
        /// <summary>
        /// Items in the order they were added. Selection indices and IndexOf refer to positions in
        /// this list.
        /// </summary>
        private List<VLANData> list =
            new List<VLANData>();

        /// <summary>
        /// Mirrors the tags of the items in list, in ascending order. Add, Remove, SelectedItemTag
        /// and the default add and delete keep it in step, and LowestAvailableTag relies on the
        /// ordering.
        /// </summary>
        private List<ushort> sortedTags =
            new List<ushort>();

        /// <summary>
        /// Collection constructor.
        /// </summary>
        internal VLANDataCollection()
        {
        }

        /// <summary>
        /// With Conditional("DEBUG"), calls to this method are removed from non-debug builds, so it
        /// cannot be relied on to stop a bad call at run time.
        /// </summary>
        [Conditional("DEBUG")]
        private void CheckSelection()
        {
            if (_currentSelection == -1)
            {
                throw new ArgumentOutOfRangeException("No item is currently selected");
            }
        }

        /// <summary>
        /// Debug-only like CheckSelection. Tags above MaxVlan are also rejected by the VLANData
        /// constructor and Tag setter in every build.
        /// </summary>
        [Conditional("DEBUG")]
        private void ValidateTag(ushort tag)
        {
            if (tag >= VLANData.MaxVlan + 1)
            {
                throw new ArgumentOutOfRangeException("tag must be < " + (VLANData.MaxVlan + 1));
            }
        }

        /// <summary>
        /// -1 means nothing is selected. Every SelectedItem* member except SelectedItem indexes
        /// list with this value directly, so those members throw when nothing is selected.
        /// </summary>
        private int _currentSelection = -1;

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        internal VLANData SelectedItem
        {
            get
            {
                if (this._currentSelection == -1)
                {
                    return null;
                }
                else
                {
                    return this.list[this._currentSelection];
                }
            }

            // The search uses reference equality, because VLANData does not overload ==. An
            // equal-looking copy of an item is therefore not found.
            set
            {
                if (value == null)
                {
                    // Null clears the selection instead of throwing.
                    this._currentSelection = -1;
                    return;
                }
                this._currentSelection = 0;

                while (this._currentSelection<list.Count)
                {
                    if (this.list[this._currentSelection] == value)
                    {
                        return;
                    }
                    else
                    {
                        this._currentSelection++;
                    }
                }

                // Reached when value is not in the list.
                throw new ArgumentOutOfRangeException("Index is out of range");
            }
        }

        /// <summary>
        /// Returns the selected data item.
        /// </summary>
        internal VLANData SelectedDataItem
        {
            get
            {
                return this.list[this._currentSelection];
            }
        }

        /// <summary>
        /// Inserts the tag before the first larger one, so sortedTags stays ascending. For example,
        /// [1, 5, 9] plus 6 gives [1, 5, 6, 9].
        /// </summary>
        private void AddSortedTag(ushort tag)
        {
            // Fast path for an empty list or a tag larger than all the others, which is the usual
            // case when tags are added in rising order.
            if (this.sortedTags.Count == 0 || this.sortedTags[this.sortedTags.Count - 1] < tag)
            {
                this.sortedTags.Add(tag);
            }
            else
            {
                for (int i = 0; i < this.sortedTags.Count; i++)
                {
                    if (this.sortedTags[i] > tag)
                    {
                        this.sortedTags.Insert(i, tag);
                        return;
                    }
                }

                // Reached only when the tag equals the current largest tag, so it goes at the end.
                this.sortedTags.Add(tag);
            }
        }

        /// <summary>
        /// Adds data to the collection.
        /// </summary>
        /// <param name="data">Data to be added.</param>
        internal void Add(VLANData data)
        {
            // Duplicate tags are rejected. Passing false means the current selection is never
            // read, so Add works with nothing selected.
            if (this.IsTagInUse(data.Tag, false/*we've never set a selected item*/))
            {
                throw new ArgumentOutOfRangeException("Tag " + data.Tag.ToString() + " is in use.");
            }

            // The item goes into list and its tag into sortedTags together, which keeps the two
            // collections in step.
            this.list.Add(data);
            this.AddSortedTag(data.Tag);
        }

        /// <summary>
        /// Removes an item and its tag from the collection.
        /// </summary>
        /// <param name="vd">VLAN data.</param>
        internal void Remove(VLANData vd)
        {
            if (vd == null)
            {
                return;
            }

            // The default item is handed to DeleteDefault. An existing default is then only
            // flagged for deletion and stays in the list.
            if (vd.Tag == VLANData.Default)
            {
                DeleteDefault();
                return;
            }

            this.sortedTags.Remove(vd.Tag);
            this.list.Remove(vd);
            // Removal shifts indices, so the selection is cleared and the caller must reselect.
            this._currentSelection = -1;
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        internal void Clear()
        {
            // Each item's tag leaves sortedTags as the item leaves list, so the two stay in step.
            while (this.list.Count > 0)
            {
                this.sortedTags.Remove(this.list[0].Tag);
                this.list.RemoveAt(0);
            }

            this._currentSelection = -1;

            this._collectionCleared = true;
        }

        /// <summary>
        /// True if the collection has been cleared. The flag is reset on reading.
        /// </summary>
        internal bool CollectionCleared
        {
            // Reading this property resets the flag, so a second read returns false until the next
            // Clear.
            get
            {
                bool ret = this._collectionCleared;
                _collectionCleared = false;
                return ret;
            }
        }

        /// <summary>
        /// True if the selected item is the default item.
        /// </summary>
        internal bool IsSelectedItemDefault
        {
            get
            {
                return this.list[this._currentSelection].Tag == VLANData.Default;
            }
        }

        /// <summary>
        /// Gets or sets priority handling.
        /// </summary>
        internal bool SelectedItemPriority
        {
            get
            {
                return this.list[this._currentSelection].Priority;
            }

            set
            {
                this.list[this._currentSelection].Priority = value;
            }
        }

        /// <summary>
        /// Sets or gets tag conflict status of selected item.
        /// </summary>
        internal bool SelectedItemTagConflict
        {
            get
            {
                return this.list[this._currentSelection].TagConflict;
            }

            set
            {
                this.list[this._currentSelection].TagConflict = value;
            }
        }

        /// <summary>
        /// Sets or gets the name of the selected item.
        /// </summary>
        internal string SelectedItemName
        {
            get
            {
                return this.list[this._currentSelection].Name;
            }
            set
            {
                // A null name is stored as an empty string, matching the VLANData.Name setter.
                if (value == null)
                {
                    value = string.Empty;
                }
                this.list[this._currentSelection].Name = value;
            }
        }

        /// <summary>
        /// Checks a name for use.
        /// </summary>
        /// <param name="name">Name to check</param>
        /// <returns>True if the name is in use (case insensitive), false otherwise.</returns>
        internal bool NameInUse(string name)
        {
            // A null or empty name never counts as in use, so several items may have no name.
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            for (int i = 0; i < this.list.Count; i++)
            {
                // The selected item is skipped, so an item keeping its own name is not reported as
                // a clash.
                if (i != this._currentSelection)
                {
                    // The comparison ignores case, so "Lan" and "LAN" clash.
                    if (string.Compare(name, this.list[i].Name, true) == 0)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Sets or gets the deletion flag - only relevant for pre-existing tags, obviously.
        /// </summary>
        internal bool SelectedItemDeletion
        {
            get
            {
                return this.list[this._currentSelection].Delete;
            }

            set
            {
                this.list[this._currentSelection].Delete = value;
            }
        }

        /// <summary>
        /// The selected item was loaded with the wizard.
        /// </summary>
        internal bool SelectedItemExists
        {
            get
            {
                return this.list[this._currentSelection].Existing;
            }
        }

        /// <summary>
        /// Gets or sets the tag of selected item.
        /// </summary>
        internal ushort SelectedItemTag
        {
            get
            {
                return this.list[this._currentSelection].Tag;
            }

            set
            {
                // The old tag leaves sortedTags and the new one goes in before the item itself
                // changes. This keeps sortedTags matching the item tags.
                this.sortedTags.Remove(this.list[this._currentSelection].Tag);
                this.AddSortedTag(value);
                this.list[this._currentSelection].Tag = value;
            }
        }

        /// <summary>
        /// Gets or sets MemoTag of the selected item. The value is stored as given and this class
        /// does not check it.
        /// </summary>
        internal ushort SelectedItemMemoTag
        {
            get
            {
                return this.list[this._currentSelection].MemoTag;
            }

            set
            {
                this.list[this._currentSelection].MemoTag = value;
            }
        }

        /// <summary>
        /// Gets or sets the IP address of the item.
        /// </summary>
        internal string SelectedItemIPv4Address
        {
            get
            {
                return this.list[this._currentSelection].IPAddress;
            }

            // The VLANData setter parses the string and throws ArgumentOutOfRangeException when it
            // is not four dot-separated numbers of 0 to 255. The numeric value is updated with it.
            set
            {
                this.list[this._currentSelection].IPAddress = value;
            }
        }

        /// <summary>
        /// Gets or sets the IP address of the item (case of no dots).
        /// </summary>
        internal uint SelectedItemIPv4AddressValue
        {
            get
            {
                return this.list[this._currentSelection].IPAddressValue;
            }

            // Also rewrites the dotted string form from the number.
            set
            {
                this.list[this._currentSelection].IPAddressValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the IP subnet of the item.
        /// </summary>
        internal string SelectedItemIPv4Subnet
        {
            get
            {
                return this.list[this._currentSelection].IPSubnet;
            }

            set
            {
                this.list[this._currentSelection].IPSubnet = value;
            }
        }

        /// <summary>
        /// Gets or sets the validity of the item
        /// </summary>
        internal bool SelectedItemValid
        {
            get
            {
                return this.list[this._currentSelection].IsValid;
            }

            set
            {
                this.list[this._currentSelection].IsValid = value;
            }
        }

        /// <summary>
        /// Gets or sets the IP subnet of the item (case of no dots).
        /// </summary>
        internal uint SelectedItemIPv4SubnetValue
        {
            get
            {
                return this.list[this._currentSelection].IPSubnetValue;
            }

            set
            {
                this.list[this._currentSelection].IPSubnetValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the IP address of the gateway.
        /// </summary>
        internal string SelectedItemIPv4Gateway
        {
            get
            {
                return this.list[this._currentSelection].Gateway;
            }

            set
            {
                this.list[this._currentSelection].Gateway = value;
            }
        }

        /// <summary>
        /// Gets or sets the IP address of the gateway (case of no dots).
        /// </summary>
        internal uint SelectedItemIPv4GatewayValue
        {
            get
            {
                return this.list[this._currentSelection].GatewayValue;
            }

            set
            {
                this.list[this._currentSelection].GatewayValue = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the collection item specifies DHCP
        /// </summary>
        internal bool SelectedItemDHCP
        {
            get
            {
                return this.list[this._currentSelection].DHCP;
            }

            set
            {
                this.list[this._currentSelection].DHCP = value;
            }
        }

        /// <summary>
        /// True if the list contains any pre-existing tags.
        /// </summary>
        internal bool HasExistingTags
        {
            get
            {
                foreach (VLANData ds in list)
                {
                    if (ds.Existing)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Syncs the collection with existing tags.
        /// </summary>
        /// <param name="pg">Pseudo-group to get tags from.</param>
        internal void AddExistingTags(Efx.Group pg)
        {
            // Adapter ids the group cannot resolve are skipped.
            for (uint i = 0; i < pg.NetworkAdapterIdsCount; i++)
            {
                Efx.NetworkAdapter na = pg.GetAdapterById(pg.NetworkAdapterIds[i]);
                if (na != null)
                {
                    // Items loaded here are marked existing, which later governs deletion flagging
                    // and the new-VLAN counts.
                    VLANData data = new VLANData(na.VLANTag, na.VLANPriority, na.Name, true);

                    Efx.AddressData[] addresses = na.IpAddresses;
                    if (addresses != null)
                    {
                        foreach (Efx.AddressData addr in addresses)
                        {
                            // Only the first IPv4 entry is used, and IPv6 entries are passed over.
                            if (!addr.IP6)
                            {
                                data.DHCP = addr.DHCP;
                                data.IPAddress = addr.Address;
                                data.Gateway = string.IsNullOrEmpty(addr.Gateway) ? data.Gateway : addr.Gateway;
                                data.IPSubnet = addr.Mask;
                                break;
                            }
                        }
                    }

                    // Add throws if two adapters in the group carry the same tag.
                    this.Add(data);
                }
            }
        }

        /// <summary>
        /// Checks to see if a tag is already used.
        /// </summary>
        /// <param name="tag">Tag to check for.</param>
        /// <param name="ignoreCurrent">True to ignore current selection.</param>
        /// <returns>True if already in use, false otherwise.</returns>
        internal bool IsTagInUse(ushort tag, bool ignoreCurrent)
        {
            foreach (VLANData ds in list)
            {
                if (ds.Tag == tag)
                {
                    // With ignoreCurrent true, the current selection is read, so a selection must
                    // exist.
                    if (!ignoreCurrent || this.list[this._currentSelection] != ds)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Works out if the tag is already used - ignoring indicated object.
        /// </summary>
        /// <param name="ignoreThis">Object to ignore.</param>
        /// <returns>True or false.</returns>
        internal bool IsTagInUse(VLANData ignoreThis)
        {
            foreach (VLANData data in this.list)
            {
                // Reference comparison, so ignoreThis itself is skipped but an equal copy would
                // still count.
                if (data.Tag == ignoreThis.Tag && ignoreThis != data)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True if any item has TagConflict set. False for an empty collection.
        /// </summary>
        internal bool HaveTagConflict()
        {
            foreach (VLANData ds in list)
            {
                if (ds.TagConflict)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the delete flag given the tag.
        /// </summary>
        /// <param name="tag">Tag to look for.</param>
        /// <returns>True if item is found and marked for deletion, false otherwise.</returns>
        internal bool IsTagMarkedForDeletion(ushort tag)
        {
            foreach (VLANData ds in list)
            {
                if (ds.Tag == tag)
                {
                    // The first item with the tag decides. Delete is true only for existing items.
                    return ds.Delete;
                }
            }

            return false;
        }

        /// <summary>
        /// True if Untagged VLAN (0) or VLAN 0 is setup for tagging.
        /// </summary>
        internal bool IsUntaggedDefined
        {
            get
            {
                // Tag 0 stands for untagged traffic as well as VLAN 0.
                return this.sortedTags.Contains(0);
            }
        }

        /// <summary>
        /// Works out the lowest possible tag (assuming the answer is useful).
        /// </summary>
        /// <returns>The lowest possible tag.</returns>
        internal ushort LowestAvailableTag()
        {
            // If the tags are exactly 0 to n-1, the answer is n. For example, [0, 1, 2] gives 3,
            // and an empty list gives 0.
            if (this.sortedTags.Count == 0 || this.sortedTags[this.sortedTags.Count-1] == this.sortedTags.Count-1)
            {
                return (ushort)this.sortedTags.Count;
            }
            // 0 is free whenever the smallest tag is above it.
            if (this.sortedTags[0] != 0)
            {
                return 0;
            }

            // Returns one past the lower side of the first gap. For example, [0, 1, 4] gives 2.
            for (int i = 0; i < this.sortedTags.Count-1; i++)
            {
                if ((this.sortedTags[i + 1] - this.sortedTags[i]) > 1)
                {
                    return (ushort)(this.sortedTags[i] + 1);
                }
            }

            // No gap was found, so the answer is one past the largest tag.
            return (ushort)(this.sortedTags[this.sortedTags.Count-1] + 1);
        }

        /// <summary>
        /// Gets a string representation of all the known tags.
        /// </summary>
        /// <param name="includeUntagged">True to include untagged items.</param>
        /// <returns>String representation.</returns>
        internal string KnownTags(bool includeUntagged, string pfx)
        {
            if (this.sortedTags.Count == 0)
                return string.Empty;

            string comma = string.Empty;
            StringBuilder sb = new StringBuilder();

            // pfx must not be null, because its Length is read. An empty prefix adds nothing.
            if (pfx.Length > 0)
            {
                sb.Append(pfx + ": ");
            }

            // Tag 0 is printed as "Untagged/0" and only when asked for. It is left out of the
            // numeric list below.
            if (includeUntagged && this.sortedTags.Contains(0))
            {
                sb.Append("Untagged/0");
                comma = ", ";
            }

            // Distinct guards against repeated tags. The default tag and 0 are excluded. For
            // example, tags [0, 3, 7, 4095] with includeUntagged give "Untagged/0, 3, 7".
            string s = string.Join(
                ", ",
                    sortedTags
                        .Distinct()
                            .Where(c => c != VLANData.Default && c != 0)
                                .Select(c => c.ToString())
                                    .ToArray());

            if (s.Length > 0)
            {
                sb.Append(comma + s);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Returns size of collection.
        /// </summary>
        internal int Count
        {
            get
            {
                return this.list.Count;
            }
        }

        /// <summary>
        /// Returns count of VLANs to be created.
        /// </summary>
        internal int NewVlanCount
        {
            get
            {
                // Counts items not loaded with the wizard, whatever their delete flag.
                int cnt = 0;

                foreach (VLANData vd in this.list)
                {
                    if (!vd.Existing)
                    {
                        cnt++;
                    }
                }

                return cnt;
            }
        }

        /// <summary>
        /// Counts items not loaded with the wizard plus existing items flagged for deletion.
        /// </summary>
        internal int FinalVlanCount
        {
            get
            {
                int cnt = 0;

                foreach (VLANData vd in this.list)
                {
                    if ((!vd.Existing) || vd.Delete)
                    {
                        cnt++;
                    }
                }

                return cnt;
            }
        }

        /// <summary>
        /// Returns a copy of the list of items.
        /// </summary>
        internal List<VLANData> Items
        {
            get
            {
                // Returns a shallow copy. Changing the returned list does not change the
                // collection, but the items are shared.
                return new List<VLANData>(this.list);
            }
        }

        /// <summary>
        /// Returns true if the default item is in the collection.
        /// </summary>
        internal bool ContainsDefault
        {
            get
            {
                // The check against sortedTags avoids scanning list when no default exists.
                if (this.sortedTags.IndexOf(VLANData.Default) == -1)
                    return false;

                int idx = this.IndexOf(VLANData.Default);
                // A default that is flagged for deletion counts as absent.
                return idx == -1 ? false : (this.list[idx].Delete ? false : true);
            }
        }

        /// <summary>
        /// Gets the index of an item.
        /// </summary>
        /// <param name="tag">Tag to find.</param>
        /// <returns>Index or -1 if not found.</returns>
        private int IndexOf(ushort tag)
        {
            for(int i = 0; i < this.list.Count; i++)
            {
                if (this.list[i].Tag == tag)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Deletes the item that handles all non-VLAN packets (aka "default", or VLAN 4095).
        /// </summary>
        /// <returns>True if deleted, false if it could not be found.</returns>
        internal bool DeleteDefault()
        {
            if (!this.sortedTags.Contains(VLANData.Default))
                return false;

            int deleteMe = this.IndexOf(VLANData.Default);

            if (deleteMe == -1)
                return false;

            // An existing default is only flagged, so it can be restored by AddDefault. A default
            // created in the wizard is removed from both list and sortedTags.
            if (this.list[deleteMe].Existing)
            {
                this.list[deleteMe].Delete = true;
            }
            else
            {
                this.sortedTags.Remove(VLANData.Default);
                this.list.RemoveAt(deleteMe);
            }

            return true;
        }

        /// <summary>
        /// Adds the default element - which is only allowed if AllowDefault is set
        /// </summary>
        /// <returns>True if the item was added, false otherwise</returns>
        internal bool AddDefault()
        {
            // Without AllowDefault, nothing is added or restored.
            if (!this._allowDefault)
                return false;

            int defaultIndex = this.sortedTags.IndexOf(VLANData.Default);
            if (defaultIndex == -1)
            {
                // The constructor is used here because the Tag setter refuses VLANData.Default.
                // The new default is not marked existing.
                this.Add(new VLANData(VLANData.Default, false, null, false));
                return true;
            }
            // A default already present has its deletion flag cleared. False is still returned
            // because nothing was added.
            foreach (VLANData vld in this.list)
            {
                if (vld.Tag == VLANData.Default)
                {
                    vld.Delete = false;
                    break;
                }
            }

            return false;
        }

        /// <summary>
        /// Setting this flag may add the default item
        /// </summary>
        internal bool AllowDefault
        {
            // Setting true adds or restores the default item. Setting false only blocks later
            // AddDefault calls and does not remove a default already present.
            set
            {
                _allowDefault = value;
                this.AddDefault();
            }
            get
            {
                return _allowDefault;
            }
        }

        /// <summary>
        /// Class that holds data regarding a VLAN.
        /// </summary>
        internal class VLANData : IEqualityComparer<VLANData>
        {
            /// <summary>
            /// Highest allowed VLAN tag.
            /// </summary>
            internal const ushort MaxVlan = 4095;

            /// <summary>
            /// Tag of the item that handles all non-VLAN packets.
            /// </summary>
            internal const ushort Default = 4095;

            /// <summary>
            /// Default constructor.
            /// </summary>
            internal VLANData()
            {
                this._guid = Guid.NewGuid();

                this._priority = false;
                // An item built this way carries the default tag, which the Tag setter could not
                // assign later.
                this._tag = VLANData.Default;

                this.IPAddressValue = 0;
                this.IPSubnetValue = 0;
                this.GatewayValue = 0;
                this.DHCP = true;
                this._name = string.Empty;
            }

            /// <summary>
            /// Sets tag, priority and name.
            /// </summary>
            /// <param name="tag">Tag.</param>
            /// <param name="priority">Priority.</param>
            /// <param name="name">Name.</param>
            internal VLANData(ushort tag, bool priority, string name)
                : this(tag, priority, name, false)
            {
            }

            /// <summary>
            /// Sets tag, priority, name and existing.
            /// </summary>
            /// <param name="tag">Tag.</param>
            /// <param name="priority">Priority.</param>
            /// <param name="name">Name.</param>
            /// <param name="existing">Existing.</param>
            internal VLANData(ushort tag, bool priority, string name, bool existing)
            {
                // 0 to MaxVlan is accepted, including VLANData.Default, which the Tag setter
                // refuses.
                if (tag > MaxVlan)
                {
                    throw new ArgumentOutOfRangeException("The tag must be less than " + (MaxVlan + 1));
                }

                this._guid = Guid.NewGuid();

                // A null name is stored as empty.
                if (name == null)
                {
                    name = string.Empty;
                }

                this._tag = tag;
                this._priority = priority;
                this._name = name;

                this.IPAddressValue = 0;
                this.IPSubnetValue = 0;
                this.GatewayValue = 0;
                this.DHCP = true;
                this._existing = existing;
            }

            /// <summary>
            /// Checks the format of an IP address.
            /// </summary>
            /// <param name="addr">Address to check.</param>
            /// <param name="reason">Non-empty if the address is invalid, tells why.</param>
            /// <param name="val">Value, as an unsigned integer.</param>
            /// <returns>True if format is well formed (which is not the same as saying valid!) or false if its not.</returns>
            /// <remarks>
            /// An IP address is broken into four segments by splitting around dots in the string. The four segments
            /// must be a numeric string, and each number is <= 255. The value field is set, and is a single 32 uinteger
            /// with each segment replacing as a byte value.
            /// </remarks>
            private static bool CheckAddressFormat(string addr, out string reason, out uint val)
            {
                // A null addr throws here, before any checks.
                string[] segments = addr.Split('.');
                val = 0;

                if (segments.Length != 4)
                {
                    reason = String.Format("Wrong number of elements (found {0})", segments.Length);
                    return false;
                }

                for (int i = 0; i < segments.Length; i++)
                {
                    uint num;
                    // Empty segments, such as in "1..2.3", fail to parse and are reported as
                    // non-numeric.
                    bool n = uint.TryParse(segments[i], out num);

                    if (!n)
                    {
                        reason = String.Format("Element {0} - \"{1}\" contains non-numeric characters", i + 1, segments[i]);
                        return false;
                    }

                    if (num > 255)
                    {
                        reason = String.Format("Element {0} - \"{1}\" must be <= 255", i + 1, segments[i]);
                        return false;
                    }

                    val = val << 8 | num;
                }

                // An empty reason marks success.
                reason = String.Empty;
                return true;
            }

            /// <summary>
            /// Makes a string IP4 address from a uint.
            /// </summary>
            /// <param name="val">uint to convert</param>
            /// <returns>String representation</returns>
            private static string MakeIP4Address(uint val)
            {
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < 4; i++)
                {
                    sb.Append(((val & 0xFF000000) >> 24).ToString());
                    if (i != 3)
                    {
                        sb.Append(".");
                    }
                    val <<= 8;
                }

                return sb.ToString();
            }

            private bool _priority;
            private ushort _tag;
            private ushort _memoTag;
            private string _ipAddress;
            private uint _ipAddressVal;
            private string _ipSubnet;
            private uint _ipSubnetVal;
            private bool _dhcp;
            private uint _gatewayVal;
            private string _gateway;
            private bool _existing;
            private bool _tagConflict;
            private bool _delete;
            private string _name;
            private Efx.NetworkAdapter _na;
            private Guid _guid;
            private bool _creationComplete;
            private bool _isValid = true;

            internal Efx.NetworkAdapter NetworkAdapter
            {
                get
                {
                    return this._na;
                }

                set
                {
                    this._na = value;
                }
            }

            /// <summary>
            /// Stored as given. Nothing in this class reads or sets it.
            /// </summary>
            internal bool CreationComplete
            {
                get
                {
                    return _creationComplete;
                }

                set
                {
                    _creationComplete = value;
                }
            }

            /// <summary>
            /// True if the data item was loaded with the wizard.
            /// </summary>
            internal bool Existing
            {
                get
                {
                    return this._existing;
                }
            }

            /// <summary>
            /// True if the tag is already in use on a tagged adapter.
            /// </summary>
            internal bool TagConflict
            {
                get
                {
                    return this._tagConflict;
                }

                set
                {
                    this._tagConflict = value;
                }
            }

            /// <summary>
            /// Gets or sets the data name.
            /// </summary>
            internal string Name
            {
                get
                {
                    return _name;
                }

                set
                {
                    if (value == null)
                    {
                        value = string.Empty;
                    }
                    _name = value;
                }
            }

            /// <summary>
            /// Gets or sets the delete flag (only relevant to pre-existing tags).
            /// </summary>
            internal bool Delete
            {
                get
                {
                    // The flag counts only for existing items. For items created in the wizard,
                    // Delete always reads false, whatever was set.
                    if (this._delete)
                    {
                        return this._existing;
                    }
                    else
                    {
                        return false;
                    }
                }

                set
                {
                    this._delete = value;
                }
            }

            internal bool IsDefault
            {
                get
                {
                    return this._tag == VLANData.Default;
                }
            }

            /// <summary>
            ///  True if tag is 0 (the Untagged tag), false if not.
            /// </summary>
            internal bool IsUntaggedId
            {
                get
                {
                    return this._tag == 0;
                }
            }

            /// <summary>
            /// Stored as given and never checked against MaxVlan.
            /// </summary>
            internal ushort MemoTag
            {
                get
                {
                    return this._memoTag;
                }

                set
                {
                    this._memoTag = value;
                }
            }

            /// <summary>
            /// Gets or sets whether an IP address is to be assigned via DHCP/AutoIP
            /// </summary>
            internal bool DHCP
            {
                get
                {
                    return this._dhcp;
                }

                set
                {
                    this._dhcp = value;
                }
            }

            /// <summary>
            /// Get or sets the IPv4 address for this VLAN element
            /// </summary>
            internal string IPAddress
            {
                get
                {
                    return this._ipAddress;
                }

                set
                {
                    string reason;
                    uint val;
                    // Invalid text throws and leaves both the string and numeric forms unchanged.
                    bool ok = CheckAddressFormat(value, out reason, out val);
                    if (!ok)
                    {
                        throw new ArgumentOutOfRangeException("IP address error: " + reason);
                    }
                    // The string and numeric forms are updated together so they always describe
                    // the same address.
                    this._ipAddress = value;
                    this._ipAddressVal = val;
                }
            }

            /// <summary>
            /// Gets the value of the IPv4 address - a uint
            /// </summary>
            internal uint IPAddressValue
            {
                get
                {
                    return this._ipAddressVal;
                }

                set
                {
                    // Also rewrites the dotted form, so a value set as a number reads back
                    // normalised.
                    this._ipAddressVal = value;
                    this._ipAddress = MakeIP4Address(value);
                }
            }

            /// <summary>
            /// Get or sets the IPv4 address subnet for this VLAN element.
            /// </summary>
            internal string IPSubnet
            {
                get
                {
                    return this._ipSubnet;
                }

                set
                {
                    string reason;
                    uint val;
                    bool ok = CheckAddressFormat(value, out reason, out val);
                    if (!ok)
                    {
                        throw new ArgumentOutOfRangeException("IP subnet error: " + reason);
                    }
                    // Like IPAddress, this keeps the string and numeric forms in step. The value
                    // is not checked to be a contiguous mask.
                    this._ipSubnetVal = val;
                    this._ipSubnet = value;
                }
            }
            
            /// <summary>
            /// Gets or sets the value of the IPv4 Subnet
            /// </summary>
            internal uint IPSubnetValue
            {
                get
                {
                    return this._ipSubnetVal;
                }

                set
                {
                    this._ipSubnetVal = value;
                    this._ipSubnet = MakeIP4Address(value);
                }
            }

            internal bool IsValid
            {
                get
                {
                    return _isValid;
                }

                set
                {
                    _isValid = value;
                }
            }

            /// <summary>
            /// Get or sets the IPv4 gateway for this VLAN element.
            /// </summary>
            internal string Gateway
            {
                get
                {
                    return this._gateway;
                }

                set
                {
                    string reason;
                    uint val;
                    bool ok = CheckAddressFormat(value, out reason, out val);
                    if (!ok)
                    {
                        throw new ArgumentOutOfRangeException("Gateway error: " + reason);
                    }
                    // Updated together with _gateway so the two forms agree.
                    this._gatewayVal = val;
                    this._gateway = value;
                }
            }

            /// <summary>
            /// Get or sets the IPv4 gateway for this VLAN element.
            /// </summary>
            internal uint GatewayValue
            {
                get
                {
                    return this._gatewayVal;
                }

                set
                {
                    this._gatewayVal = value;
                    this._gateway = MakeIP4Address(value);
                }
            }

            /// <summary>
            /// Gets and sets priority handling.
            /// </summary>
            internal bool Priority
            {
                get
                {
                    return _priority;
                }

                set
                {
                    _priority = value;
                }
            }

            /// <summary>
            /// Gets and sets tag. Cannot set tag to VLANData.Default.
            /// </summary>
            internal ushort Tag
            {
                get
                {
                    return _tag;
                }

                set
                {
                    // Values above MaxVlan are refused.
                    if (value > MaxVlan)
                    {
                        throw new ArgumentOutOfRangeException("The tag must be less than " + (MaxVlan+1));
                    }
                    
                    // Only the constructors can give an item the default tag.
                    if (value == VLANData.Default)
                    {
                        throw new ArgumentOutOfRangeException("Cannot set a VLAN to \"disabled\"");
                    }
                    _tag = value;
                }
            }

            /// <summary>
            /// Gets a string representation of the data element.
            /// </summary>
            /// <returns>String.</returns>
            public override string ToString()
            {
                StringBuilder value = new StringBuilder();

                // Tags 0 and VLANData.Default get special text. All other tags print their number.
                switch (this._tag)
                {
                    case 0:
                        value.AppendFormat("Untagged or VLAN 0, priority {0}handled", _priority ? string.Empty : "not ");
                        return value.ToString();

                    case VLANData.Default:
                        return "Default";

                    default:
                        value.AppendFormat("VLAN {0}, priority {1}handled", _tag, _priority ? string.Empty : "not ");
                        return value.ToString();
                }

            }

            /// <summary>
            /// The GUID of the this item.
            /// </summary>
            internal Guid GUID
            {
                get
                {
                    // Returns a copy built from the bytes, so callers get the same value.
                    return new Guid(this._guid.ToByteArray());
                }
            }

            /// <summary>
            /// Identity is the GUID assigned at construction. Two separately built items are never
            /// equal, even with identical fields.
            /// </summary>
            public bool Equals(VLANData x, VLANData y)
            {
                if (x == null && y == null)
                {
                    return true;
                }

                if (x == null || y == null)
                {
                    return false;
                }
                
                return x.GUID == y.GUID;
            }

            /// <summary>
            /// Uses the GUID so the hash agrees with Equals. Null hashes to 0.
            /// </summary>
            public int GetHashCode(VLANData obj)
            {
                if (obj == null)
                {
                    return 0;
                }

                return obj.GUID.GetHashCode();
            }
        }
    }
}
