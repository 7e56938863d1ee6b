/*
 * Lists the machine's logical disks through WMI, each with a readable media type. GetLocalDrives
 * walks Win32_LogicalDisk. For a removable disk it checks whether the name is among the logical
 * disks that GetDiskDrives reaches from Win32_DiskDrive through their partitions; if so the disk
 * is labelled USB Drive, otherwise Floppy Drive. Every other disk passes its numeric DriveType to
 * the constructor, which turns it into text through DriveType. The result is sorted by drive name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management; // need to add System.Management to your project references.

namespace zenvara.sat.uteis
{
    public class PhysicalMedia
    {
        public string Drive { get; set; }
        public string MediaType { get; set; }

        public PhysicalMedia()
            : this(null, null)
        {
        }

        /// <summary>
        /// A UInt32 media type is mapped to text and a string is kept as it is. Any other value,
        /// including null, leaves MediaType null.
        /// </summary>
        public PhysicalMedia(object drive, object mediaType)
        {
            this.Drive = (string)drive;

            if (mediaType is UInt32)
                this.MediaType = mediaType == null ? null : this.DriveType((uint)mediaType);
            else if (mediaType is string)
                this.MediaType = (string)mediaType;
        }

        /// <summary>
        /// Maps a Win32_LogicalDisk DriveType code to text; for example, 3 gives Local Disk. A code
        /// of 0, or any code above 6, gives Unknown.
        /// </summary>
        string DriveType(UInt32 dti)
        {
            switch (dti)
            {
                case 1:
                    return "No Root Directory";
                case 2:
                    return "Removable Disk";
                case 3:
                    return "Local Disk";
                case 4:
                    return "Network Drive";
                case 5:
                    return "Compact Disc";
                case 6:
                    return "RAM Disk";
                default:
                    return "Unknown";
            }
        }

        public static IQueryable<PhysicalMedia> GetLocalDrives()
        {
            IQueryable<string> driveLetters = GetDiskDrives();
            List<PhysicalMedia> result = new List<PhysicalMedia>();
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(
                new SelectQuery("Win32_LogicalDisk"));

            using (ManagementObjectCollection.ManagementObjectEnumerator drives = searcher.Get().GetEnumerator())
            {
                while (drives.MoveNext())
                {
                    ManagementObject drive = (ManagementObject)drives.Current;
                    // WMI returns DriveType boxed as a UInt32, so it is compared with 2U. A boxed
                    // int 2 would not be equal to it.
                    bool isRemovable = drive["DriveType"].Equals(2U);
                    if (isRemovable)
                    {
                        // Compares the names of the disk-backed logical disks with this disk's
                        // Name, such as C:.
                        if (driveLetters.Any(item => item.Equals(drive["Name"])))
                            result.Add(new PhysicalMedia(drive["Name"], "USB Drive"));
                        else
                            result.Add(new PhysicalMedia(drive["Name"], "Floppy Drive"));
                    }
                    else
                    {
                        result.Add(new PhysicalMedia(drive["Name"], drive["DriveType"]));
                    }
                }
            }
            return result.OrderBy(item => item.Drive).AsQueryable();
        }

        private static IQueryable<string> GetDiskDrives()
        {
            List<string> result = new List<string>();

            ManagementObjectSearcher mosDisks = new ManagementObjectSearcher(
                new SelectQuery("Win32_DiskDrive"));

            // Follows each physical disk to its partitions and then to their logical disks. The
            // names collected here are the ones GetLocalDrives uses to tell USB from floppy.
            foreach (ManagementObject moDisk in mosDisks.Get())
            {
                foreach (ManagementObject moPart in moDisk.GetRelated("Win32_DiskPartition"))
                {
                    foreach (ManagementObject moLogical in moPart.GetRelated("Win32_LogicalDisk"))
                    {
                        result.Add((String)moLogical["Name"]);
                    }
                }
            }
            return result.AsQueryable();
        }

        /// <summary>
        /// For example, drive C: with DriveType 3 prints as C: [Local Disk].
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} [{1}]", this.Drive, this.MediaType);
        }
    }
}
