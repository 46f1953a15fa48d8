/*
 * Reads fixed-size records out of game files, at offsets, counts and lengths taken from
 * GameConfigure. FileData only carries a FileInfo and a FileStream; each reader opens the stream,
 * seeks to offset plus index times record length for each record, reads into a reused buffer and
 * closes the stream again. E5FileData adds reading of an Ls11 index table, and the StarData and
 * GameFileData constructors run Decompress when that table reports compression. ExeData, StarData
 * and GameFileData fill their lists lazily on first property access under a static lock, while
 * BinaryFileData keeps one stream open until Dispose.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace SyneRix.Data
{
    /// <summary>
    /// Keeps the stream opened by its constructor for its whole lifetime, so every GetBytes call
    /// reuses it and Dispose is what releases the file.
    /// </summary>
    class BinaryFileData : FileData, System.IDisposable
    {
        public void Dispose()
        {
            CurrentStream.Close();
            CurrentStream = null;
        }

        /// <summary>
        /// On an open failure the error is shown in a message box and then rethrown, so the caller
        /// still sees the exception and gets no object.
        /// </summary>
        public BinaryFileData(string fileName)
        {
            try
            {
                CurrentFile = new FileInfo(fileName);
                CurrentStream = CurrentFile.Open(FileMode.Open, FileAccess.ReadWrite,
                    FileShare.ReadWrite);
            }
            catch (System.Exception exception)
            {
                MessageBox.Show(exception.Message, Properties.Resources.Error_Title, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                CurrentStream = null;
                throw;
            }
        }

        /// <summary>
        /// Seeks from the file start and reads into a new array; the count returned by Read is
        /// ignored, so bytes past the end of the file stay zero, e.g. offset 100 with length 8 on a
        /// 104-byte file gives four file bytes followed by four zeros.
        /// </summary>
        public IReadOnlyList<byte> GetBytes(int offset, int length)
        {
            byte[] bytes = new byte[length];
            CurrentStream.Seek(offset, SeekOrigin.Begin);
            _ = CurrentStream.Read(bytes, 0, length);
            return bytes;
        }
    }


    /// <summary>
    /// Filled by GameFileData.GetCharacters, one object per fixed-size character record.
    /// </summary>
    class CharacterData
    {
        public string Name { get; set; }
        public int FaceIndex { get; set; }
        public int ModelIndex { get; set; }
    }

    /// <summary>
    /// Opens its stream only while GetClassNames runs and closes it afterwards.
    /// </summary>
    class ExeData : FileData
    {
        /// <summary>
        /// Static, so one lock is shared by every ExeData instance even though each instance keeps
        /// its own cached list.
        /// </summary>
        private static readonly object SyncObj = new object();


        private List<string> classNames = null;

        /// <summary>
        /// Loads the names on first access and returns the same list afterwards; the null check
        /// sits inside the lock so concurrent first readers load it only once.
        /// </summary>
        public List<string> ClassNames
        {
            get
            {
                lock (SyncObj)
                {
                    if (classNames == null)
                    {
                        classNames = GetClassNames();
                    }
                }

                return classNames;
            }
        }



        /// <summary>
        /// Only records the file; the stream stays null until GetClassNames opens it.
        /// </summary>
        public ExeData(string fileName)
        {
            try
            {
                CurrentFile = new FileInfo(fileName);
            }
            catch (System.Exception exception)
            {
                MessageBox.Show(exception.Message, Properties.Resources.Error_Title, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                CurrentFile = null;
                CurrentStream = null;
                throw;
            }
        }

        private void Open()
        {
            try
            {
                // With no file recorded this does nothing and the stream stays null.
                if (CurrentFile != null)
                {
                    CurrentStream = CurrentFile.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                }
            }
            catch (System.Exception exception)
            {
                MessageBox.Show(exception.Message, Properties.Resources.Error_Title, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                CurrentStream = null;
                throw;
            }
        }

        private void Close()
        {
            if (CurrentStream != null)
            {
                CurrentStream.Close();
                CurrentStream = null;
            }
        }

        /// <summary>
        /// Reads count names stored back to back, each nameLength bytes long, from the configured
        /// executable offset; it opens the stream when needed and closes it at the end, so a direct
        /// call that bypasses ClassNames reads the file again.
        /// </summary>
        public List<string> GetClassNames()
        {
            if (null == CurrentStream)
            {
                Open();
            }

            int count = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ClassCount),
                exeOffset = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ClassNameExeOffset),
                nameLength = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ClassNameLength);


            List<string> classNames = new List<string>();

            byte[] bytes = new byte[nameLength];


            for (int i = 0; i < count; i++)
            {
                // Record i starts at exeOffset + i * nameLength; with offset 0x1000 and length 8,
                // the third name (i = 2) is read from 0x1010.
                CurrentStream.Seek(exeOffset + i * nameLength, SeekOrigin.Begin);
                _ = CurrentStream.Read(bytes, 0, nameLength);
                string name = Util.GetString(bytes);
                classNames.Add(name);
            }


            Close();
            return classNames;
        }
    }

    /// <summary>
    /// Base holder for the file and its stream; subclasses set both and decide when the stream is
    /// open.
    /// </summary>
    public class FileData
    {
        public FileInfo CurrentFile { get; set; }
        public FileStream CurrentStream { get; set; }
    }

    public class ItemData
    {
        public int Index { get; set; }
        public string Name { get; set; }


        public ItemData(int index, string name)
        {
            Index = index;
            Name = name;
        }


        /// <summary>
        /// Returns an empty string instead of null so a nameless item still formats as text.
        /// </summary>
        public override string ToString()
        {
            return Name ?? "";
        }
    }

    /// <summary>
    /// Lists the items stored in a star file, whose indices continue after the regular item count
    /// from GameConfigure.
    /// </summary>
    public class StarData : E5FileData
    {
        /// <summary>
        /// One static lock guards all four lazy lists of every StarData instance, so loading one
        /// list blocks loading of the others.
        /// </summary>
        private static readonly object SyncObj = new object();

        private List<ItemData> items = null;


        /// <summary>
        /// Each list is read from the file on first access and cached; later reads return the same
        /// list object.
        /// </summary>
        public List<ItemData> Items
        {
            get
            {
                lock (SyncObj)
                {
                    if (items == null)
                    {
                        items = GetItems();
                    }
                }

                return items;
            }
        }

        private List<ItemData> weapons = null;

        public List<ItemData> Weapons
        {
            get
            {
                lock (SyncObj)
                {
                    if (weapons == null)
                    {
                        weapons = GetItems(ItemType.Weapon);
                    }
                }

                return weapons;
            }
        }

        private List<ItemData> armors = null;

        public List<ItemData> Armors
        {
            get
            {
                lock (SyncObj)
                {
                    if (armors == null)
                    {
                        armors = GetItems(ItemType.Armor);
                    }
                }

                return armors;
            }
        }

        private List<ItemData> auxiliaries = null;

        public List<ItemData> Auxiliaries
        {
            get
            {
                lock (SyncObj)
                {
                    if (auxiliaries == null)
                    {
                        auxiliaries = GetItems(ItemType.Auxiliary);
                    }
                }

                return auxiliaries;
            }
        }

        /// <summary>
        /// The base constructor only records the file; reading IsCompression loads the Ls11 index,
        /// and a compressed file goes through Decompress before any list is read.
        /// </summary>
        public StarData(string fileName)
            : base(fileName)
        {
            if (IsCompression)
            {
                Decompress();
            }
        }

        /// <summary>
        /// Reads starCount records of dataLen bytes from dataOffset and takes the first 16 bytes of
        /// each as the name.
        /// </summary>
        public List<ItemData> GetItems()
        {
            int itemCount = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ItemCount),
                starCount = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.StarItemCount),
                dataOffset = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.StarItemDataOffset),
                dataLen = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.StarItemDataLength);


            Open();

            List<ItemData> items = new List<ItemData>();
            byte[] nameBytes = new byte[16];

            for (int i = 0; i < starCount; i++)
            {
                CurrentStream.Seek(dataOffset + i * dataLen, SeekOrigin.Begin);
                _ = CurrentStream.Read(nameBytes, 0, 16);
                // The index is shifted by ItemCount, e.g. with 200 regular items the fourth star
                // record (i = 3) gets index 203.
                ItemData item = new ItemData(itemCount + i, Util.GetString(nameBytes));
                items.Add(item);
            }

            Close();

            return items;
        }


        /// <summary>
        /// Reads the same records as GetItems(), but keeps each only when its type byte passes the
        /// filter chosen by itemType; any other ItemType keeps the default filter, which rejects
        /// everything, so the result is empty.
        /// </summary>
        public List<ItemData> GetItems(ItemType itemType)
        {
            int itemCount = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ItemCount),
                starCount = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.StarItemCount),
                dataOffset = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.StarItemDataOffset),
                dataLen = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.StarItemDataLength);

            System.Func<byte, bool> indexFilter = _ => false;

            if (itemType == ItemType.Weapon)
            {
                // The limits are read from GameConfigure on every call, so once per record, and
                // both bounds are inclusive.
                indexFilter = (b) =>
                {
                    int weaponMin = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.WeaponMin),
                        weaponMax = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.WeaponMax);

                    return b >= weaponMin && b <= weaponMax;
                };
            }
            else if (itemType == ItemType.Armor)
            {
                indexFilter = (b) =>
                {
                    int armorMin = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ArmorMin),
                        armorMax = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ArmorMax);

                    return b >= armorMin && b <= armorMax;
                };
            }
            else if (itemType == ItemType.Auxiliary)
            {
                // Accepts a type inside the auxiliary range that falls outside the consumable
                // range, whose upper bound here comes from the AtkBomb key; that test only runs
                // when the guard on the range bounds holds, and otherwise every byte is rejected.
                indexFilter = (b) =>
                {
                    int intraMin = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.AuxiliaryMin),
                        intraMax = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.AuxiliaryMax);

                    int consumablesMin = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ConsumablesMin),
                        consumablesMax = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.AtkBomb);

                    // A failing guard: consumablesMin 5, consumablesMax 8, intraMin 10, intraMax
                    // 30 gives 5 > 30 false, 5 >= 10 false and 8 >= 10 false, so nothing passes.
                    if (consumablesMin > intraMax || (consumablesMin >= intraMin && consumablesMin <= consumablesMax)
                                                  || (consumablesMax >= intraMin && consumablesMax <= intraMax))
                    {
                        if (b < consumablesMin || b > consumablesMax)
                        {
                            if (intraMin <= b && b <= intraMax)
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                };
            }

            Open();

            List<ItemData> items = new List<ItemData>();
            byte[] nameBytes = new byte[16],
                valueBytes = new byte[1];

            for (int i = 0; i < starCount; i++)
            {
                _ = CurrentStream.Seek(dataOffset + i * dataLen, SeekOrigin.Begin);
                _ = CurrentStream.Read(nameBytes, 0, 16);
                // Two single-byte reads follow the name into the same buffer; the second
                // overwrites the first, so only the byte after the price is tested.
                _ = CurrentStream.Read(valueBytes, 0, 1); // 가격.
                _ = CurrentStream.Read(valueBytes, 0, 1); // 타입.

                // A type byte of 0xff is excluded before the filter runs, whatever the configured
                // ranges are.
                if (valueBytes[0] != 0xff && indexFilter.Invoke(valueBytes[0]))
                {
                    ItemData item = new ItemData(itemCount + i, Util.GetString(nameBytes));
                    items.Add(item);
                }
            }

            Close();

            return items;
        }
    }

    /// <summary>
    /// Adds Ls11 support: an index table read from the file decides whether the file is compressed
    /// and is cached in IndexInfos.
    /// </summary>
    public class E5FileData : FileData
    {
        /// <summary>
        /// Null until the table is first read, and set back to null when reading it fails.
        /// </summary>
        protected CompressionAlgorithms.Ls11IndexInfoCollection IndexInfos;


        /// <summary>
        /// Reads the index on first access; false when the file could not be read.
        /// </summary>
        public bool IsCompression
        {
            get
            {
                return IndexInfoCollection?.IsCompression ?? false;
            }
        }

        public CompressionAlgorithms.Ls11IndexInfoCollection IndexInfoCollection
        {
            get
            {
                // A failed read leaves IndexInfos null, so the next access tries to read the file
                // again.
                if (IndexInfos == null)
                {
                    InitLsIndexes();
                }

                return IndexInfos;
            }
        }

        /// <summary>
        /// Only records the file; nothing is opened or read here.
        /// </summary>
        public E5FileData(string fileName)
        {
            CurrentFile = new FileInfo(fileName);
        }

        protected void Open()
        {
            // Does nothing while a stream is already open, so an Open inside an open section
            // reuses that stream; callers pair it with Close.
            if (CurrentStream == null)
            {
                try
                {
                    if (CurrentFile != null)
                    {
                        CurrentStream = CurrentFile.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                    }
                }
                catch (System.Exception exception)
                {
                    MessageBox.Show(exception.Message, Properties.Resources.Error_Title, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    CurrentStream = null;
                    throw;
                }
            }
        }

        protected void Close()
        {
            if (CurrentStream != null)
            {
                CurrentStream.Close();
                CurrentStream = null;
            }
        }

        /// <summary>
        /// Decodes through a read-write stream and then rebuilds IndexInfos by re-reading the
        /// index; InitLsIndexes closes the stream itself, so the trailing Close finds nothing open.
        /// </summary>
        public void Decompress()
        {
            try
            {
                Open();
                Compression.Ls11 ls11 = new Compression.Ls11();
                ls11.Decode(CurrentStream);
                InitLsIndexes();
                Close();
            }
            catch (System.Exception exception)
            {
                // Errors are shown in a message box and not rethrown, so the constructors that
                // call this finish normally even when decoding fails.
                _ = MessageBox.Show("파일을 해독하는데에 문제가 생겼습니다.\r\n" + exception.Message,
                            Properties.Resources.Error_Title, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        /// Reads twelve-byte entries from offset 0x110, each holding three big-endian int32
        /// values, until one whose first length is zero.
        /// </summary>
        public void InitLsIndexes()
        {
            // Open sits outside the try: if opening fails it shows its message box and the
            // exception leaves this method, and so leaves IsCompression too.
            Open();

            // No recorded file means no stream, which here gives no index rather than an
            // exception.
            if (CurrentStream == null || !CurrentStream.CanRead)
            {
                IndexInfos = null;
                return;
            }

            try
            {
                IndexInfos = new CompressionAlgorithms.Ls11IndexInfoCollection();

                _ = CurrentStream.Seek(0x110, SeekOrigin.Begin);
                byte[] bytes = new byte[4];

                // The loop ends on a zero length; a file with no zero entry runs to its end, where
                // a short read counts as a zero length and stops the loop.
                while (true)
                {
                    CompressionAlgorithms.Ls11IndexInfo indexInfo = new CompressionAlgorithms.Ls11IndexInfo();
                    indexInfo.Length1 = CurrentStream.Read(bytes, 0, 4) < 4 ? 0 : Util.ToInt32(bytes, 0, false);

                    if (indexInfo.Length1 == 0)
                    {
                        break;
                    }

                    _ = CurrentStream.Read(bytes, 0, 4);
                    indexInfo.Length2 = Util.ToInt32(bytes, 0, false);
                    _ = CurrentStream.Read(bytes, 0, 4);
                    indexInfo.Offset = Util.ToInt32(bytes, 0, false);
                    IndexInfos.Add(indexInfo);
                }
            }
            catch (System.Exception)
            {
                // Any exception while parsing discards the partly filled collection, so
                // IsCompression then reads as false.
                IndexInfos = null;
            }

            Close();
        }
    }

    /// <summary>
    /// Reads the character and item lists of the game file, each loaded on first access and then
    /// cached.
    /// </summary>
    class GameFileData : E5FileData
    {
        /// <summary>
        /// Static lock shared by all five lazy lists of every GameFileData instance.
        /// </summary>
        private static readonly object SyncObj = new object();

        private List<CharacterData> characters = null;

        public List<CharacterData> Characters
        {
            get
            {
                lock (SyncObj)
                {
                    if (characters == null)
                        characters = GetCharacters();
                }

                return characters;
            }
        }


        private List<ItemData> items = null;

        public List<ItemData> Items
        {
            get
            {
                lock (SyncObj)
                {
                    if (items == null)
                    {
                        items = GetItems();
                    }
                }

                return items;
            }
        }

        private List<ItemData> weapons = null;

        public List<ItemData> Weapons
        {
            get
            {
                lock (SyncObj)
                {
                    if (weapons == null)
                    {
                        weapons = GetItems(ItemType.Weapon);
                    }
                }

                return weapons;
            }
        }

        private List<ItemData> armors = null;

        public List<ItemData> Armors
        {
            get
            {
                lock (SyncObj)
                {
                    if (armors == null)
                    {
                        armors = GetItems(ItemType.Armor);
                    }
                }

                return armors;
            }
        }

        private List<ItemData> auxiliaries = null;

        public List<ItemData> Auxiliaries
        {
            get
            {
                lock (SyncObj)
                {
                    if (auxiliaries == null)
                    {
                        auxiliaries = GetItems(ItemType.Auxiliary);
                    }
                }

                return auxiliaries;
            }
        }

        /// <summary>
        /// As in StarData, a compressed file is decompressed here before any list is read.
        /// </summary>
        public GameFileData(string fileName)
            : base(fileName)
        {
            if (IsCompression)
            {
                Decompress();
            }
        }

        /// <summary>
        /// Reads characterCount records of characterDataLength bytes: bytes 0 to 11 hold the name,
        /// byte 12 is skipped, bytes 13 and 14 give FaceIndex and byte 15 gives ModelIndex.
        /// </summary>
        public List<CharacterData> GetCharacters()
        {
            Open();

            int characterCount = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.CharacterCount),
                characterDataOffset = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.CharacterDataOffset),
                characterDataLength = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.CharacterDataLength);

            List<CharacterData> characters = new List<CharacterData>();

            byte[] bytes = new byte[characterDataLength];

            for (int i = 0; i < characterCount; i++)
            {
                // Record i starts at characterDataOffset + i * characterDataLength, e.g. offset
                // 0x2000 with length 32 puts record 3 at 0x2060.
                _ = CurrentStream.Seek((characterDataOffset + i * characterDataLength), SeekOrigin.Begin);
                _ = CurrentStream.Read(bytes, 0, characterDataLength);

                string name = Util.GetString(bytes.Take(12).ToArray());

                // With a record shorter than 16 bytes, ElementAtOrDefault gives 0 for ModelIndex
                // instead of throwing.
                characters.Add(new CharacterData
                {
                    Name = name,
                    FaceIndex = Util.ToUInt16(bytes.Skip(13).Take(2).ToArray(), 0, true),
                    ModelIndex = bytes.Skip(15).Take(1).ElementAtOrDefault(0)
                });
            }

            Close();

            return characters;
        }


        /// <summary>
        /// Reads each regular item's first 16 bytes as its name; the index is the record position,
        /// so it matches the position in the list.
        /// </summary>
        public List<ItemData> GetItems()
        {
            Open();

            int itemCount = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ItemCount),
                itemDataOffset = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ItemDataOffset),
                itemDataLength = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ItemDataLength);


            List<ItemData> items = new List<ItemData>();

            byte[] nameBytes = new byte[16];

            for (int i = 0; i < itemCount; i++)
            {
                CurrentStream.Seek(itemDataOffset + i * itemDataLength, SeekOrigin.Begin);

                _ = CurrentStream.Read(nameBytes, 0, 16);


                ItemData item = new ItemData(i, Util.GetString(nameBytes));

                items.Add(item);
            }

            Close();

            return items;
        }

        /// <summary>
        /// Filters the regular item records as StarData.GetItems(ItemType) does, but the consumable
        /// range here ends at ConsumablesMax and indices equal record positions.
        /// </summary>
        public List<ItemData> GetItems(ItemType itemType)
        {
            int itemCount = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ItemCount),
                itemDataOffset = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ItemDataOffset),
                itemDataLength = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ItemDataLength);

            System.Func<byte, bool> indexFilter = (_) => false;

            if (itemType == ItemType.Weapon)
            {
                indexFilter = (b) =>
                {
                    int weaponMin = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.WeaponMin),
                        weaponMax = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.WeaponMax);

                    return b >= weaponMin && b <= weaponMax;
                };
            }
            else if (itemType == ItemType.Armor)
            {
                indexFilter = (b) =>
                {
                    int armorMin = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ArmorMin),
                        armorMax = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ArmorMax);

                    return b >= armorMin && b <= armorMax;
                };
            }
            else if (itemType == ItemType.Auxiliary)
            {
                indexFilter = (b) =>
                {
                    int intraMin = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.AuxiliaryMin),
                        intraMax = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.AuxiliaryMax);

                    int consumablesMin = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ConsumablesMin),
                        consumablesMax = Config.GameConfigure.GetIntValue(Config.GameConfigureKey.ConsumablesMax);

                    // A passing case: intraMin 10, intraMax 30, consumablesMin 20, consumablesMax
                    // 25 holds the guard since 20 lies in 10 to 25; then 15 passes, 22 is rejected
                    // as consumable and 35 is rejected as outside 10 to 30.
                    if (consumablesMin > intraMax || (consumablesMin >= intraMin && consumablesMin <= consumablesMax)
                                                  || (consumablesMax >= intraMin && consumablesMax <= intraMax))
                    {
                        if (b < consumablesMin || b > consumablesMax)
                        {
                            if (intraMin <= b && b <= intraMax)
                            {
                                return true;
                            }
                        }
                    }

                    return false;
                };
            }

            Open();

            List<ItemData> items = new List<ItemData>();

            byte[] nameBytes = new byte[16],
                valueBytes = new byte[1];


            for (int i = 0; i < itemCount; i++)
            {
                _ = CurrentStream.Seek(itemDataOffset + i * itemDataLength, SeekOrigin.Begin);
                _ = CurrentStream.Read(nameBytes, 0, 16);
                _ = CurrentStream.Read(valueBytes, 0, 1); // 가격.
                // As in StarData, only this second byte reaches the filter.
                _ = CurrentStream.Read(valueBytes, 0, 1); // 타입.

                if (valueBytes[0] != 0xff && indexFilter.Invoke(valueBytes[0]))
                {
                    ItemData item = new ItemData(i, Util.GetString(nameBytes));

                    items.Add(item);
                }
            }

            Close();

            return items;
        }
    }
}
