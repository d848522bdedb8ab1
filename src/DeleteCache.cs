/*
 * Clears the WinINet URL cache through wininet P/Invoke calls. ClearedIECache first walks the
 * cache groups with a find handle, deletes them, and closes that handle. It then enumerates cache
 * entries into one unmanaged buffer and deletes each entry through the source URL pointer read
 * from that buffer. The entry search is called once with no buffer to learn the needed size, then
 * with a buffer of that size, which is grown when a later entry needs more room and freed at the
 * end. All state lives in locals of the static method.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Common
{
    public class DeleteCache
    {  
        //枚举Cache的Group  
        [DllImport("wininet", CharSet = CharSet.Auto,  
        SetLastError = true, CallingConvention = CallingConvention.StdCall)]  
        public static extern IntPtr FindFirstUrlCacheGroup(int dwFlags, int dwFilter, IntPtr lpSearchCondition, int dwSearchCondition, ref long lpGroupId, IntPtr lpReserved);  
              
        /// <summary>
        /// Writes the next group ID through lpGroupId, which is how the group loop moves GroupID
        /// forward.
        /// </summary>
        [DllImport("wininet", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]  
        public static extern bool FindNextUrlCacheGroup(IntPtr hFind, ref long lpGroupId, IntPtr lpReserved);  
          
        [DllImport("wininet", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]  
        public static extern bool DeleteUrlCacheGroup(long GroupId, int dwFlags, IntPtr lpReserved);  
          
        //用于枚举CacheGroup下面的项  
        [DllImport("wininet", EntryPoint = "FindFirstUrlCacheEntryA", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]  
        public static extern IntPtr FindFirstUrlCacheEntry([MarshalAs(UnmanagedType.LPTStr)] string lpszUrlSearchPattern, IntPtr lpFirstCacheEntryInfo, ref int lpdwFirstCacheEntryInfoBufferSize);  
          
        [DllImport("wininet", EntryPoint = "FindNextUrlCacheEntryA", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]  
        public static extern bool FindNextUrlCacheEntry(IntPtr hFind, IntPtr lpNextCacheEntryInfo, ref int lpdwNextCacheEntryInfoBufferSize);  
          
        /// <summary>
        /// Takes an IntPtr rather than a string, so the caller can pass the URL pointer straight
        /// out of the entry buffer with no marshalling.
        /// </summary>
        [DllImport("wininet", CharSet = CharSet.Auto, EntryPoint = "DeleteUrlCacheEntryA", SetLastError = true, CallingConvention = CallingConvention.StdCall)]  
        public static extern bool DeleteUrlCacheEntry(IntPtr lpszUrlName);  

        /// <summary>
        /// The method closes both enumeration handles with this call, the group handle and the
        /// entry handle.
        /// </summary>
        [DllImport("wininet", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern bool FindCloseUrlCache(IntPtr hEnumHandle);
          
        /// <summary>
        /// These offsets assume 4-byte pointers, which gives the fixed 80-byte size, so they hold in a
        /// 32-bit process only. dwReserved and dwExemptDelta share offset 76, as a union.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size = 80)]  
        public struct INTERNET_CACHE_ENTRY_INFOA  
        {  
            /// <summary>
            /// Mirrors the entry-info header that the find calls write. ClearedIECache reads the
            /// buffer with Marshal.ReadIntPtr rather than through this struct.
            /// </summary>
            [FieldOffset(0)]  
            public uint dwStructSize;  
            [FieldOffset(4)]  
            public IntPtr lpszSourceUrlName;  
            [FieldOffset(8)]  
            public IntPtr lpszLocalFileName;  
            [FieldOffset(12)]  
            public uint CacheEntryType;  
            [FieldOffset(16)]  
            public uint dwUseCount;  
            [FieldOffset(20)]  
            public uint dwHitRate;  
            [FieldOffset(24)]  
            public uint dwSizeLow;  
            [FieldOffset(28)]  
            public uint dwSizeHigh;  
            [FieldOffset(32)]  
            public System.Runtime.InteropServices.FILETIME LastModifiedTime;  
            [FieldOffset(40)]  
            public System.Runtime.InteropServices.FILETIME ExpireTime;  
            [FieldOffset(48)]  
            public System.Runtime.InteropServices.FILETIME LastAccessTime;  
            [FieldOffset(56)]  
            public System.Runtime.InteropServices.FILETIME LastSyncTime;  
            [FieldOffset(64)]  
            public IntPtr lpHeaderInfo;  
            [FieldOffset(68)]  
            public uint dwHeaderInfoSize;  
            [FieldOffset(72)]  
            public IntPtr lpszFileExtension;  
            [FieldOffset(76)]  
            public uint dwReserved;  
            [FieldOffset(76)]  
            public uint dwExemptDelta;  
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearedIECache()
        {
            long GroupID = 0;  
            // In/out size for the entry find calls: each call overwrites it with the bytes that
            // entry needs.
            int dwEntrySize = 0;  
            // Tracks the real capacity of the hEntry buffer, kept apart because dwEntrySize is
            // overwritten on every call.
            int dwEntrySize2 = 0;  
            IntPtr hEntry = IntPtr.Zero;
            IntPtr hGroup = IntPtr.Zero;  
            bool rtn  = false;
              
            //清除Group  
            hGroup = FindFirstUrlCacheGroup( 0, 0, IntPtr.Zero, 0, ref GroupID, IntPtr.Zero);  
            // With no group found (a null handle; error 259 is ERROR_NO_MORE_ITEMS from the Win32
            // error set), only the entries below are cleared. Otherwise it deletes the current group,
            // and when that fails, with 2 (ERROR_FILE_NOT_FOUND) or any other error, it moves to the
            // next group. The loop ends when a failure reports 259 or 2.
            while (hGroup != IntPtr.Zero)  
            {  
                rtn = DeleteUrlCacheGroup(GroupID, 2, IntPtr.Zero);  
                if (!rtn)  
                {  
                    // Runs only when the delete failed. It reads the next group ID into GroupID by
                    // ref.
                    rtn = FindNextUrlCacheGroup(hGroup, ref GroupID, IntPtr.Zero);  
                }  
                // GetLastWin32Error returns a meaningful value here because the imports set
                // SetLastError = true. No other P/Invoke runs between the two reads, so both see
                // the same code.
                if (!rtn && ((259 == Marshal.GetLastWin32Error()) || (2 == Marshal.GetLastWin32Error())))  
                    break;  
            }  
            if (hGroup != IntPtr.Zero)
                FindCloseUrlCache(hGroup);
            //清除Cache    
            hGroup = FindFirstUrlCacheEntry(null, IntPtr.Zero, ref dwEntrySize);  
            // This probe passes no buffer and a size of 0, so it only reports the needed size
            // through dwEntrySize. A 259 here means the cache has no entries, and the method
            // returns before anything is allocated.
            if ((hGroup == IntPtr.Zero) && (259 == Marshal.GetLastWin32Error()))  
                return;  
            dwEntrySize2 = dwEntrySize;  
            // The buffer is sized exactly to the reported entry size, for example 600 bytes when
            // the probe reports 600.
            hEntry = Marshal.AllocHGlobal(dwEntrySize2);  
              
            // The second call fills hEntry with the first entry and returns the entry enumeration
            // handle, reusing the hGroup variable.
            hGroup = FindFirstUrlCacheEntry(null, hEntry, ref dwEntrySize);  

            while (true)  
            {  
                // Only lpszSourceUrlName is read. It points into the same unmanaged buffer, so the
                // buffer must stay allocated until the delete call. It follows the 4-byte
                // dwStructSize at pointer alignment: offset 4 in a 32-bit process, 8 in a 64-bit one.
                IntPtr lpszSourceUrlName = Marshal.ReadIntPtr(hEntry, IntPtr.Size);  
                // Resets the in/out size to the true buffer capacity before any FindNext call,
                // because the previous call may have left a different value.
                dwEntrySize = dwEntrySize2;  
                rtn = DeleteUrlCacheEntry(lpszSourceUrlName);  
                if (!rtn)  
                {  
                    // On success this overwrites the buffer with the next entry.
                    rtn = FindNextUrlCacheEntry(hGroup, hEntry, ref dwEntrySize);  
                }  
                // 259 means the enumeration has no more entries, which is the loop's exit.
                if (!rtn && (259 == Marshal.GetLastWin32Error()))  
                {  
                    break;  
                }  
                else if (!rtn)  
                {  
                    // Other failures: if the call reported a larger size than the buffer holds,
                    // the buffer is grown and the fetch retried. For example, with a 600-byte
                    // buffer and an entry needing 900, dwEntrySize2 becomes 900 and the block is
                    // reallocated to 900 bytes.
                    if (dwEntrySize > dwEntrySize2)  
                    {  
                        dwEntrySize2 = dwEntrySize;  
                        // ReAllocHGlobal may move the block, so hEntry is reassigned. The URL
                        // pointer is read again from the new block at the top of the loop.
                        hEntry = Marshal.ReAllocHGlobal(hEntry, (IntPtr)dwEntrySize2);  
                        rtn = FindNextUrlCacheEntry(hGroup, hEntry, ref dwEntrySize);  
                    }  
                }  
                  
            }  
            // The entry handle is closed before the buffer it wrote into is freed.
            FindCloseUrlCache(hGroup);
            Marshal.FreeHGlobal(hEntry);  
        }

        /// <summary>
        /// Empty constructor; the class's working member is static.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DeleteCache()
        {

        }  
    }
}
