namespace AlveLix {
    public class ColorRegionListManager {
        /// <summary>
        /// Master list of regions for every chart. The constructor stores the caller's list without
        /// copying it, so the caller and this manager share it until LoadFromRegistry swaps in a
        /// new list. GetList, GetNew and Import hand out or add the same ColorRegion objects, so
        /// edits to them change this list.
        /// </summary>
        private System.Collections.Generic.List<ColorRegion> m_crl;
        /// <summary>
        /// The last id given out by GetNewRegionID; the next search starts one above it.
        /// </summary>
        private int m_CurrentRegionID;
        /// <summary>
        /// Custom colour values, saved and loaded as registry values named C0, C1 and so on, one
        /// per entry.
        /// </summary>
        private int[] m_ColorList;
        /// <summary>
        /// A single serializer for ColorRegionFile, shared by all instances and used by both
        /// ReadRegionsFile and WriteRegionsFile.
        /// </summary>
        private static System.Xml.Serialization.XmlSerializer m_Serializer = new System.Xml.Serialization.XmlSerializer(typeof(ColorRegionFile));
        public ColorRegionListManager(System.Collections.Generic.List<ColorRegion> crl) {
            this.m_crl = crl;
            this.m_CurrentRegionID = 0;
            // The sixteen entries start at zero here, while LoadFromRegistry fills them with
            // 0xffffff before reading.
            this.m_ColorList = new int[16];
        }

        /// <summary>
        /// Clears rlist and then fills it with one chart's regions in orderidx order. Each pass of
        /// the do loop scans the whole list for the next expected number, and it stops when a pass
        /// finds none. For orderidx values 0, 1 and 3, only 0 and 1 are listed, and the region with
        /// 3 is left out. When two regions share an orderidx, only the first one matched is taken.
        /// The method always returns true.
        /// </summary>
        public bool GetList(RegionsDialog.ChartID id, ref System.Collections.Generic.List<ColorRegion> rlist) {
            rlist.Clear();
            int num = 0;
            bool flag;
            do {
                flag = false;
                for(int i = 0; i < this.m_crl.Count; i++) {
                    if((this.m_crl[i].chartid == id) && (this.m_crl[i].orderidx == num)) {
                        rlist.Add(this.m_crl[i]);
                        flag = true;
                        num++;
                    }
                }
            } while(flag);
            // Regions marked -1, which is how Import adds them, are appended after the ordered
            // ones. They get the next orderidx values, written into the shared objects, so later
            // calls find them in the ordered pass.
            for(int j = 0; j < this.m_crl.Count; j++) {
                if((this.m_crl[j].chartid == id) && (this.m_crl[j].orderidx == -1)) {
                    this.m_crl[j].orderidx = num;
                    rlist.Add(this.m_crl[j]);
                    num++;
                }
            }
            return true;
        }

        /// <summary>
        /// Counts up from the last id given out until it reaches one that no region in m_crl uses,
        /// then records and returns it. With ids 1, 2 and 4 in use and the counter at 0, it returns
        /// 1 only if that id is free, so here it tests 1, 2 and 3 and returns 3. The next call
        /// starts at 4, finds it taken, and returns 5.
        /// </summary>
        private int GetNewRegionID() {
            int num = this.m_CurrentRegionID + 1;
            while(true) {
                bool flag = false;
                for(int i = 0; i < this.m_crl.Count; i++) {
                    if(this.m_crl[i].regionid == num) {
                        flag = true;
                        break;
                    }
                }
                if(!flag) {
                    this.m_CurrentRegionID = num;
                    return num;
                }
                num++;
            }
        }

        public ColorRegion GetNew(RegionsDialog.ChartID chartid) {
            ColorRegion item = new ColorRegion {
                regionid = this.GetNewRegionID(),
                chartid = chartid,
                name = ""
            };
            // The region joins the shared list at once, with an empty name and its other fields as
            // ColorRegion leaves them.
            this.m_crl.Add(item);
            return item;
        }

        /// <summary>
        /// Matches by regionid rather than by reference, and removes only the first match. Returns
        /// false when no region has that id.
        /// </summary>
        public bool Delete(ColorRegion cr) {
            for(int i = 0; i < this.m_crl.Count; i++) {
                if(this.m_crl[i].regionid == cr.regionid) {
                    this.m_crl.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Deleting and recreating the Regions subtree means regions no longer in m_crl vanish from
        /// the registry. Regions whose chartid is NONE are not saved.
        /// </summary>
        public void SaveToRegistry() {
            string keyName = "Software\\PrileVo.\\LiveView\\Regions";
            if(Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyName, false) != null) {
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(keyName);
            }
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(keyName);
            for(int i = 0; i < this.m_crl.Count; i++) {
                if(this.m_crl[i].chartid != RegionsDialog.ChartID.NONE) {
                    // Each region becomes a key named by its chart and then its name. Two regions
                    // of one chart with the same name share a key, so the later one's values
                    // overwrite the earlier's.
                    string subkey = ((keyName + "\\") + this.m_crl[i].chartid.ToString() + "\\") + this.m_crl[i].name;
                    Microsoft.Win32.Registry.CurrentUser.CreateSubKey(subkey);
                    // Values are written through a full path built from MainForm.ProgKey, whereas
                    // the keys above are created from the literal path.
                    string key = ((((MainForm.ProgKey + "\\Regions\\") + this.m_crl[i].chartid.ToString()) + "\\") + this.m_crl[i].name);
                    Microsoft.Win32.Registry.SetValue(key, "chartid", (int)this.m_crl[i].chartid);
                    if(this.m_crl[i].enable) {
                        Microsoft.Win32.Registry.SetValue(key, "enable", 1);
                    } else {
                        Microsoft.Win32.Registry.SetValue(key, "enable", 0);
                    }
                    Microsoft.Win32.Registry.SetValue(key, "orderidx", this.m_crl[i].orderidx);
                    // The y limits are stored as text with six decimals and parsed back by
                    // Convert.ToSingle in LoadFromRegistry. Both steps use the current culture.
                    Microsoft.Win32.Registry.SetValue(key, "ymin", this.m_crl[i].ymin.ToString("0.000000"));
                    Microsoft.Win32.Registry.SetValue(key, "ymax", this.m_crl[i].ymax.ToString("0.000000"));
                    Microsoft.Win32.Registry.SetValue(key, "color", this.m_crl[i].color);
                }
            }
            // The custom colours get the same delete-and-recreate treatment, so the stored set
            // always matches the current array length.
            keyName = "Software\\PrileVo.\\LiveView\\CustomColors";
            if(Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyName, false) != null) {
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(keyName);
            }
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(keyName);
            for(int j = 0; j < this.m_ColorList.Length; j++) {
                Microsoft.Win32.Registry.SetValue((MainForm.ProgKey + "\\CustomColors\\"), "C" + j.ToString(), this.m_ColorList[j]);
            }
        }

        /// <summary>
        /// Throws away the current list and the id counter, then rebuilds both from a two-level key
        /// walk: chart keys first, then one key per region name. Every loaded region gets a fresh
        /// regionid, so ids can differ after each load. A list given to the constructor is no
        /// longer updated once this runs.
        /// </summary>
        public void LoadFromRegistry() {
            this.m_CurrentRegionID = 0;
            this.m_crl = new System.Collections.Generic.List<ColorRegion>();
            string keyName = "Software\\PrileVo.\\LiveView\\Regions";
            if(Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyName, false) != null) {
                string[] subKeyNames = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyName).GetSubKeyNames();
                for(int i = 0; i < subKeyNames.Length; i++) {
                    foreach(string str2 in Microsoft.Win32.Registry.CurrentUser.OpenSubKey((keyName + "\\") + subKeyNames[i]).GetSubKeyNames()) {
                        // The name comes from the key name, but chartid comes from the stored
                        // value, not from the parent key's name.
                        ColorRegion item = new ColorRegion {
                            name = str2,
                            regionid = this.GetNewRegionID()
                        };
                        string str3 = ((((MainForm.ProgKey + "\\Regions\\") + subKeyNames[i]) + "\\") + str2);
                        // Registry.GetValue returns null only when the key itself is missing. A
                        // value missing inside an existing key yields the given default, so
                        // chartid then becomes 0.
                        if(Microsoft.Win32.Registry.GetValue(str3, "chartid", 0) == null) {
                            item.chartid = RegionsDialog.ChartID.NONE;
                        } else {
                            int num4 = (int)Microsoft.Win32.Registry.GetValue(str3, "chartid", 0);
                            item.chartid = (RegionsDialog.ChartID)num4;
                        }
                        if(Microsoft.Win32.Registry.GetValue(str3, "enable", 0) == null) {
                            item.enable = false;
                        } else {
                            int num5 = (int)Microsoft.Win32.Registry.GetValue(str3, "enable", 0);
                            // Any nonzero stored number counts as enabled.
                            item.enable = num5 != 0;
                        }
                        if(Microsoft.Win32.Registry.GetValue(str3, "orderidx", 0) == null) {
                            item.orderidx = 0;
                        } else {
                            item.orderidx = (int)Microsoft.Win32.Registry.GetValue(str3, "orderidx", 0);
                        }
                        if(Microsoft.Win32.Registry.GetValue(str3, "ymin", "0.0") == null) {
                            item.ymin = 0f;
                        } else {
                            // Text that is not a number in the current culture, or a value that is
                            // not a string, leaves ymin at 0.
                            try {
                                string s = (string)Microsoft.Win32.Registry.GetValue(str3, "ymin", "0.0");
                                item.ymin = System.Convert.ToSingle(s);
                            } catch {
                                item.ymin = 0f;
                            }
                        }
                        if(Microsoft.Win32.Registry.GetValue(str3, "ymax", "0.0") == null) {
                            item.ymax = 0f;
                        } else {
                            try {
                                string str5 = (string)Microsoft.Win32.Registry.GetValue(str3, "ymax", "0.0");
                                item.ymax = System.Convert.ToSingle(str5);
                            } catch {
                                item.ymax = 0f;
                            }
                        }
                        if(Microsoft.Win32.Registry.CurrentUser.GetValue(str3, "color", Microsoft.Win32.RegistryValueOptions.None) == null) {
                            item.color = 0;
                        } else {
                            // A stored colour that cannot be cast to int falls back to 0.
                            try {
                                item.color = (int)Microsoft.Win32.Registry.GetValue(str3, "color", 0);
                            } catch {
                                item.color = 0;
                            }
                        }
                        this.m_crl.Add(item);
                    }
                }
            }
            // Each colour starts as 0xffffff. If the CustomColors key is missing, all of them keep
            // it. An entry whose read throws also keeps it, while a value missing from an existing
            // key reads as the default 0.
            this.m_ColorList = new int[0x10];
            for(int j = 0; j < this.m_ColorList.Length; j++) {
                this.m_ColorList[j] = 0xffffff;
            }
            string str6 = MainForm.ProgKey + "\\CustomColors";
            if(Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PrileVo.\LiveView\CustomColors", false) != null) {
                for(int k = 0; k < this.m_ColorList.Length; k++) {
                    try {
                        this.m_ColorList[k] = (int)Microsoft.Win32.Registry.GetValue(str6, "C" + k.ToString(), 0);
                    } catch {
                    }
                }
            }
        }

        /// <summary>
        /// Prints the exception's message, type, source, stack trace and target method to the
        /// console. Both file helpers call it for the outer exception and its first inner
        /// exception.
        /// </summary>
        public static void WriteExceptionInfo(System.Exception ex) {
            System.Console.WriteLine("Message: {0}", ex.Message);
            System.Console.WriteLine("Exception Type: {0}", ex.GetType().FullName);
            System.Console.WriteLine("Source: {0}", ex.Source);
            System.Console.WriteLine("StrackTrace: {0}", ex.StackTrace);
            System.Console.WriteLine("TargetSite: {0}", ex.TargetSite);
        }

        /// <summary>
        /// Logs and returns -1 if opening or deserializing fails. It returns 0 on success and also
        /// when the file does not exist, in which case regionsfile is left as the caller passed it.
        /// </summary>
        private int ReadRegionsFile(string fpath, ref ColorRegionFile regionsfile) {
            if(System.IO.File.Exists(fpath)) {
                try {
                    System.IO.FileStream stream = new System.IO.FileStream(fpath, System.IO.FileMode.Open);
                    regionsfile = (ColorRegionFile)m_Serializer.Deserialize(stream);
                    stream.Close();
                } catch(System.Exception ex) {
                    System.Console.WriteLine("--------- Outer Exception Data ---------");
                    WriteExceptionInfo(ex);
                    System.Exception innerException = ex.InnerException;
                    if(innerException != null) {
                        System.Console.WriteLine("--------- Inner Exception Data ---------");
                        WriteExceptionInfo(innerException);
                        innerException = innerException.InnerException;
                    }
                    return -1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Merges one chart's regions from a file into m_crl; file entries for other charts are
        /// ignored. A file region matches an existing region of that chart by name. The existing
        /// one takes the file's colour, enable flag and x and y limits, but keeps its own regionid
        /// and orderidx. Unmatched regions are added with orderidx -1 and a fresh id, so the next
        /// GetList puts them at the end. The method returns -1 if the file could not be read and 0
        /// otherwise, including when the file is missing and nothing is imported.
        /// </summary>
        public int Import(string fpath, RegionsDialog.ChartID chartid) {
            ColorRegionFile regionsfile = new ColorRegionFile();
            int num = this.ReadRegionsFile(fpath, ref regionsfile);
            if(num < 0) {
                return num;
            }
            for(int i = 0; i < regionsfile.colorregionlist.Count; i++) {
                bool flag = false;
                for(int j = 0; j < this.m_crl.Count; j++) {
                    if(((this.m_crl[j].chartid == chartid) && (regionsfile.colorregionlist[i].chartid == chartid)) && (this.m_crl[j].name == regionsfile.colorregionlist[i].name)) {
                        this.m_crl[j].color = regionsfile.colorregionlist[i].color;
                        this.m_crl[j].enable = regionsfile.colorregionlist[i].enable;
                        this.m_crl[j].xmin = regionsfile.colorregionlist[i].xmin;
                        this.m_crl[j].xmax = regionsfile.colorregionlist[i].xmax;
                        this.m_crl[j].ymin = regionsfile.colorregionlist[i].ymin;
                        this.m_crl[j].ymax = regionsfile.colorregionlist[i].ymax;
                        flag = true;
                        break;
                    }
                }
                if(!flag && (regionsfile.colorregionlist[i].chartid == chartid)) {
                    regionsfile.colorregionlist[i].orderidx = -1;
                    regionsfile.colorregionlist[i].regionid = this.GetNewRegionID();
                    this.m_crl.Add(regionsfile.colorregionlist[i]);
                }
            }
            return 0;
        }

        private int WriteRegionsFile(string fpath, ColorRegionFile regionsfile) {
            try {
                // FileMode.Create replaces any existing file, so a failed serialize can leave it
                // truncated or partly written.
                System.IO.FileStream stream = new System.IO.FileStream(fpath, System.IO.FileMode.Create);
                m_Serializer.Serialize(stream, regionsfile);
                stream.Close();
            } catch(System.Exception ex) {
                System.Console.WriteLine("--------- Outer Exception Data ---------");
                WriteExceptionInfo(ex);
                System.Exception innerException = ex.InnerException;
                if(innerException != null) {
                    System.Console.WriteLine("--------- Inner Exception Data ---------");
                    WriteExceptionInfo(innerException);
                    innerException = innerException.InnerException;
                }
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Collects the chart's regions with the same ordered scan as GetList's first loop, then
        /// writes them to the file. Regions still at -1, or beyond a gap in orderidx, are not
        /// exported. Returns the result of WriteRegionsFile: 0 on success, -1 on failure.
        /// </summary>
        public int Export(string fpath, RegionsDialog.ChartID chartid) {
            ColorRegionFile regionsfile = new ColorRegionFile();
            int num = 0;
            bool flag;
            do {
                flag = false;
                for(int i = 0; i < this.m_crl.Count; i++) {
                    if((this.m_crl[i].chartid == chartid) && (this.m_crl[i].orderidx == num)) {
                        regionsfile.colorregionlist.Add(this.m_crl[i]);
                        num++;
                        flag = true;
                    }
                }
            } while(flag);
            return this.WriteRegionsFile(fpath, regionsfile);
        }

        /// <summary>
        /// Returns the array itself rather than a copy, so a caller's changes are what
        /// SaveToRegistry later writes.
        /// </summary>
        public int[] GetRegionColorList() {
            if(this.m_ColorList == null) {
                this.m_ColorList = new int[0x10];
            }
            return this.m_ColorList;
        }

        /// <summary>
        /// Keeps the given array as is. Its length sets how many C values SaveToRegistry writes,
        /// while LoadFromRegistry always reads sixteen.
        /// </summary>
        public void SetRegionColorList(int[] colorlist) {
            this.m_ColorList = colorlist;
        }
    }
}
