/*
 * Keeps calibration records for six sections and one coefficient set in a Jet database file
 * through OLE DB, using ADOX only to create the empty file. A caller creates a file with NewFile
 * and opens it with OpenConnect, which sets the shared thisConnection that every query uses. It
 * then builds tables with CreateTable or CreateCaliTypeTable. LoadTable and SaveTable map a
 * CaliType to one of the Calibrate, Verify, Before or After tables, fill the shared DataSet DS,
 * and copy rows to and from the Sect and Coef arrays, while CaliInfo holds one header row per
 * table name. Spectra are stored as 2048-byte blobs of 512 floats, and many load and save steps
 * show errors in a message box instead of throwing.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using ADOX;

namespace Calibration
{
    /// <summary>
    /// Holds the in-memory calibration state: header fields, six sections and one coefficient set,
    /// together with the open connection and the DataSet used to move them to and from the
    /// database.
    /// </summary>
    class CaliData
    {
        /// <summary>
        /// Table names used both in SQL text and as DataTable names inside DS, so each database
        /// table and its DS copy share one name.
        /// </summary>
        const string CaliTab = "CaliInfo";
        const string CoefTab = "Coef";
        const string PrimaryTab = "Calibrate";
        const string VerifyTab = "Verify";
        const string BeforeTab = "Before";
        const string AfterTab = "After";
        /// <summary>
        /// The file name is appended to this prefix as it stands, with no quoting, to form every
        /// connection string used by NewFile and OpenConnect.
        /// </summary>
        private const string dataBaseString = "Provider=Microsoft.Jet.OLEDB.4.0;Jet OLEDB:Engine Type=5;Data Source=";

        public CaliType type;
        public string ToolNum;
        public string ToolName;
        public string FormatFile;
        public string SourceNum;
        public string Operator;
        public string CaliDate;
        public string CaliTime;
        /// <summary>
        /// Written to the SampleTime column of the header row by SaveCaliTable.
        /// </summary>
        public int SampleTime;
        /// <summary>
        /// Six sections, where index t holds the row labelled "Sect(t+1)" in the Calibrate, Verify,
        /// Before and After tables.
        /// </summary>
        public SectStrcut[] Sect;
        /// <summary>
        /// A single coefficient set, stored as the row labelled "Coef1" in the Coef table.
        /// </summary>
        public CoefStruct[] Coef;
        /// <summary>
        /// Set by OpenConnect and used by every command and adapter here, so it must be open before
        /// any create, load or save call.
        /// </summary>
        public OleDbConnection thisConnection;
        /// <summary>
        /// Shared by all load and save methods; LoadBaseTable clears it, so anything loaded earlier
        /// must be reloaded after that call.
        /// </summary>
        public DataSet DS = new DataSet();

        /// <summary>
        /// Allocates the six sections and the coefficient set, so Sect and Coef are never null
        /// after construction.
        /// </summary>
        public CaliData()
        {
            Sect = new SectStrcut[6];
            Coef = new CoefStruct[1];

            for (int i = 0; i < 6; i++)
            {
                Sect[i] = new SectStrcut();
                // Gives each section a 2 x 512 spectrum, where row 0 maps to LS_SpmData and row 1
                // maps to SS_SpmData.
                Sect[i].SpmData = new float[2, 512];
            }

            // The three K gains start at 1.0 while the B offsets keep the float default of 0,
            // matching the gain and offset defaults in InitCaliData.
            Coef[0] = new CoefStruct();
            Coef[0].Spm_K[0] = (float)1.0;
            Coef[0].Spm_K[1] = (float)1.0;
            Coef[0].Spm_K[2] = (float)1.0;
        }

        /// <summary>
        /// One section's values, where index 0 of each two-element array maps to the LS_ columns
        /// and index 1 maps to the SS_ columns.
        /// </summary>
        public class SectStrcut
        {
            //段标签
            public string Label;
            /// <summary>
            /// ZDEN, ZCOR and PE are read from and written to the ZDen, ZCor and Pe columns.
            /// </summary>
            public float ZDEN;
            public float ZCOR;
            public float PE;
            //2个闪烁体的STD
            public float[] STD = new float[2];
            //6个刻度块的CAL值
            public float[] CAL = new float[6];
            //6个刻度块的测量平均值，与CAL对应
            public float[] MGAL = new float[6];
            //2个闪烁体的PHA
            public int[] PHA = new int[2];
            //2个闪烁体的LLD
            public int[] LLD = new int[2];
            //2个闪烁体的RecordDot
            public float[] RecordDot = new float[2];
            //2个闪烁体的谱数据
            public float[,] SpmData = new float[2, 512];
        }

        /// <summary>
        /// One coefficient set, where indexes 0, 1 and 2 of Spm_K and Spm_B map to the LS, SS and
        /// PE column pairs.
        /// </summary>
        public class CoefStruct
        {
            //系数标签
            public string Label;
            //大小晶体的K值和B值，从[0]开始
            public float[] Spm_K = new float[3];
            public float[] Spm_B = new float[3];
            //密度系数
            public float[] ZDEN = new float[6];
            /// <summary>
            /// Six values stored in columns BKG1 to BKG6.
            /// </summary>
            public float[] BKG = new float[6];
        }

        //新建一个数据库文件，filename为该文件全称
        public bool NewFile(string filename)
        {
            // Returns true only when the catalog creates the file; on failure the error is shown
            // and false is returned.
            bool rt = false;

            string sConnect = dataBaseString + filename;

            try
            {
                ADOX.Catalog cat = new ADOX.Catalog();
                cat.Create(sConnect);         
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return rt;
            }

            rt = true;
            return rt;
        }

        //获得一个数据库文件连接，filename为该文件全称
        public bool OpenConnect(string filename)
        {
            bool rt = false;

            // If the new connection is built but Open fails, thisConnection is left pointing at
            // that closed connection rather than at null.
            thisConnection = null;
 
            // The @ here only escapes the identifier, so filePath holds exactly the same text as
            // filename.
            string filePath = @filename;
            string sconn = dataBaseString + filePath;

            //设置连接字符串
            try
            {
                thisConnection = new OleDbConnection();
                thisConnection.ConnectionString = sconn;
                thisConnection.Open();

                rt = true;
            }
            catch (Exception ex)
            {
                rt = false;
                MessageBox.Show(ex.Message);
            }

            return rt;
        }

        //关闭当前数据文件连接
        public void CloseConnect()
        {
            // Needs a prior OpenConnect call, because thisConnection is null until then.
            thisConnection.Close();
        }

        //执行一个SQL语句
        private void ExeSQLCmd(string SQLCmd)
        {
            // Exceptions are not caught here; they pass to the caller, and TableExist relies on
            // that to detect a missing table.
            OleDbCommand cmd = new OleDbCommand();
            cmd.Connection = thisConnection;
            cmd.CommandText = SQLCmd;
            cmd.ExecuteNonQuery();
        }

        //新建数据表，包括配置表，刻度表，效验表
        public void CreateTable()
        {
            // All six tables are created in this order on the open connection; if any CREATE
            // fails, the exception stops the call and the later tables are not created.
            CreateBaseTable();
            CreateCoefTable(CoefTab); 
            //刻度数据表，效验数据表
            CreatePrimaryTable(PrimaryTab);
            CreateVerifyTable(VerifyTab);
            // Verify, Before and After are built with the same schema, so the same load and update
            // code serves all three.
            CreateVerifyTable(BeforeTab);
            CreateVerifyTable(AfterTab); 
        }

        private void CreateBaseTable()
        {
            string commandString;
            // LABEL holds the name of a data table, one header row per table, and TableName
            // repeats the same name.
            commandString = "Create Table CaliInfo(" 
                + "LABEL NVARCHAR(50) NOT NULL PRIMARY KEY ,"
                + "ToolSN NVARCHAR(50)," 
                + "ToolName NVARCHAR(50)," 
                + "FormatFile NVARCHAR(50)," 
                + "SourceSN NVARCHAR(50)," 
                + "Operator NVARCHAR(50)," 
                + "CaliTime DateTime," 
                + "SampleTime INTEGER," 
                + "TableName NVARCHAR(50))";

            ExeSQLCmd(commandString);
        }

        //新建配置参数表
        private void CreateCoefTable(string tabLabel)
        {
            string commandString;
            // The LS, SS and PE K/B pairs map to Spm_K and Spm_B indexes 0, 1 and 2; ZDEN1 to
            // ZDEN6 and BKG1 to BKG6 map to array indexes 0 to 5.
            commandString = "Create Table " + tabLabel + "(" 
                + "Label NVARCHAR(50)  PRIMARY KEY ," 
                + "LS_K Real," 
                + "LS_B Real,"
                + "SS_K Real," 
                + "SS_B Real," 
                + "PE_K Real," 
                + "PE_B Real,"
                + "ZDEN1 Real," 
                + "ZDEN2 Real," 
                + "ZDEN3 Real," 
                + "ZDEN4 Real," 
                + "ZDEN5 Real," 
                + "ZDEN6 Real,"
                + "BKG1 Real," 
                + "BKG2 Real," 
                + "BKG3 Real," 
                + "BKG4 Real," 
                + "BKG5 Real," 
                + "BKG6 Real)";

            ExeSQLCmd(commandString);
        }
        //新建刻度数据表
        private void CreatePrimaryTable(string tabLabel)
        { 
            string commandString;
            // The two Image columns hold the serialized spectra of 512 floats, 2048 bytes each, as
            // written by UpdateCalibrateVerifyTable.
            commandString = "Create Table " + tabLabel + "("
                + "Label NVARCHAR(50)  PRIMARY KEY ,"
                + "Remark NVARCHAR(50)," 
                + "Low_Std Real," 
                + "High_Std Real,"
                + "CAL1 Real," 
                + "CAL2 Real," 
                + "CAL3 Real,"
                + "CAL4 Real," 
                + "CAL5 Real," 
                + "CAL6 Real,"
                + "MGAL1 Real," 
                + "MGAL2 Real," 
                + "MGAL3 Real,"
                + "MGAL4 Real," 
                + "MGAL5 Real," 
                + "MGAL6 Real,"
                + "ZDen Real," 
                + "ZCor Real," 
                + "Pe Real,"
                + "LS_RecordDot Real," 
                + "SS_RecordDot Real," 
                + "LS_PHA INTEGER ," 
                + "LS_LLD INTEGER,"
                + "SS_PHA INTEGER ," 
                + "SS_LLD INTEGER,"
                + "LS_SpmData Image," 
                + "SS_SpmData Image)";

            ExeSQLCmd(commandString);
        }
        //新建效验数据表
        private void CreateVerifyTable(string tabLabel)
        {
            string commandString;

            // Has the same columns as CreatePrimaryTable, so LoadCalibrateVerifyTable and
            // UpdateCalibrateVerifyTable can handle any of the four tables.
            commandString = "Create Table " + tabLabel + "("
                + "Label NVARCHAR(50)  PRIMARY KEY ,"
                + "Remark NVARCHAR(50)," 
                + "Low_Std Real," 
                + "High_Std Real,"
                + "CAL1 Real," 
                + "CAL2 Real," 
                + "CAL3 Real,"
                + "CAL4 Real," 
                + "CAL5 Real," 
                + "CAL6 Real,"
                + "MGAL1 Real," 
                + "MGAL2 Real," 
                + "MGAL3 Real,"
                + "MGAL4 Real," 
                + "MGAL5 Real," 
                + "MGAL6 Real,"
                + "ZDen Real," 
                + "ZCor Real," 
                + "Pe Real,"
                + "LS_RecordDot Real," 
                + "SS_RecordDot Real," 
                + "LS_PHA INTEGER ," 
                + "LS_LLD INTEGER,"
                + "SS_PHA INTEGER ," 
                + "SS_LLD INTEGER,"
                + "LS_SpmData Image," 
                + "SS_SpmData Image)";

            ExeSQLCmd(commandString);
        }
        /// <summary>
        /// 删除一个数据表
        /// </summary>
        /// <param name="tabLabel"></param>
        private void DeleteTable(string tabLabel)
        {
            // The table name is placed into the SQL as it stands, and any error passes up from
            // ExeSQLCmd.
            string SQLCmd = "DROP TABLE " + tabLabel;
            ExeSQLCmd(SQLCmd);
        }
        //调出基表
        public void LoadBaseTable()
        {
            // DataSet.Clear removes the rows of every table in DS but keeps the tables themselves,
            // so the fills that follow refill tables that already exist.
            DS.Clear();
            try
            {
                OleDbDataAdapter cmd = new OleDbDataAdapter("SELECT * FROM CaliInfo",thisConnection);
                // Fills or creates the DS table named CaliInfo with every header row.
                cmd.Fill(DS, CaliTab);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        //调出配置表
        private void LoadCoefTable()
        {
            try
            {
                OleDbDataAdapter cmd;
                DataColumn[] PK = new DataColumn[1];

                cmd = new OleDbDataAdapter("SELECT * FROM Coef", thisConnection);
                // Fill appends to the DS table named Coef, creating it on the first call.
                int i = cmd.Fill(DS, CoefTab);

                // The column was created as "Label"; the DataColumnCollection lookup still finds
                // it, because a name without an exact match is matched without regard to case.
                PK[0] = DS.Tables[CoefTab].Columns["LABEL"];
                DS.Tables[CoefTab].PrimaryKey = PK;

                // Every row is copied into Coef[0], so when the table holds several rows the last
                // row read wins.
                foreach (DataRow MyRow in DS.Tables[CoefTab].Rows)
                {
                    int index = 0;
                    string tempString;

                    tempString = MyRow["LABEL"].ToString();
                    index = 0;
                    Coef[index].Label = tempString;

                    tempString = MyRow["LS_K"].ToString();
                    // A null field turns into an empty string and float.Parse throws; the catch
                    // below then leaves the remaining Coef fields as they were.
                    Coef[index].Spm_K[0] = float.Parse(tempString); 
                    tempString = MyRow["LS_B"].ToString();
                    Coef[index].Spm_B[0] = float.Parse(tempString); 

                    tempString = MyRow["SS_K"].ToString();
                    Coef[index].Spm_K[1] = float.Parse(tempString);
                    tempString = MyRow["SS_B"].ToString();
                    Coef[index].Spm_B[1] = float.Parse(tempString);

                    tempString = MyRow["PE_K"].ToString();
                    Coef[index].Spm_K[2] = float.Parse(tempString);
                    tempString = MyRow["PE_B"].ToString();
                    Coef[index].Spm_B[2] = float.Parse(tempString);

                    tempString = MyRow["ZDEN1"].ToString();
                    Coef[index].ZDEN[0] = float.Parse(tempString);
                    tempString = MyRow["ZDEN2"].ToString();
                    Coef[index].ZDEN[1] = float.Parse(tempString);
                    tempString = MyRow["ZDEN3"].ToString();
                    Coef[index].ZDEN[2] = float.Parse(tempString);
                    tempString = MyRow["ZDEN4"].ToString();
                    Coef[index].ZDEN[3] = float.Parse(tempString);
                    tempString = MyRow["ZDEN5"].ToString();
                    Coef[index].ZDEN[4] = float.Parse(tempString);
                    tempString = MyRow["ZDEN6"].ToString();
                    Coef[index].ZDEN[5] = float.Parse(tempString);

                    tempString = MyRow["BKG1"].ToString();
                    Coef[index].BKG[0] = float.Parse(tempString);
                    tempString = MyRow["BKG2"].ToString();
                    Coef[index].BKG[1] = float.Parse(tempString);
                    tempString = MyRow["BKG3"].ToString();
                    Coef[index].BKG[2] = float.Parse(tempString);
                    tempString = MyRow["BKG4"].ToString();
                    Coef[index].BKG[3] = float.Parse(tempString);
                    tempString = MyRow["BKG5"].ToString();
                    Coef[index].BKG[4] = float.Parse(tempString);
                    tempString = MyRow["BKG6"].ToString();
                    Coef[index].BKG[5] = float.Parse(tempString);

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            return;
        }
        //调出刻度表或校验表或校准表
        private void LoadCalibrateVerifyTable(string Tab)
        {
            try
            {
                OleDbDataAdapter cmd;
                DataColumn[] PK = new DataColumn[1];
                // The table name comes from LoadTable as one of the four section table names.
                cmd = new OleDbDataAdapter("SELECT * FROM " + Tab, thisConnection);
                int i = cmd.Fill(DS, Tab);

                PK[0] = DS.Tables[Tab].Columns["LABEL"];
                DS.Tables[Tab].PrimaryKey = PK;

                string tempString;
                int t;
                foreach (DataRow MyRow in DS.Tables[Tab].Rows)
                {
                    // Turns a label such as "Sect3" into 3 and then into index 2; "Sect0" is
                    // clamped to 0 and "Sect9" to 5, and a label that is not numeric throws into
                    // the catch below.
                    tempString = MyRow["LABEL"].ToString();
                    tempString = tempString.Replace("Sect", "");
                    t = Convert.ToInt32(tempString) - 1;
                    if (t < 0) t = 0;
                    if (t > 5) t = 5;

                    // Stores the label with "Sect" removed, for example "3" rather than "Sect3".
                    Sect[t].Label = tempString;


                    tempString = MyRow["Low_Std"].ToString();
                    Sect[t].STD[0] = float.Parse(tempString);
                    tempString = MyRow["High_Std"].ToString();
                    Sect[t].STD[1] = float.Parse(tempString);

                    tempString = MyRow["CAL1"].ToString();
                    Sect[t].CAL[0] = float.Parse(tempString);
                    tempString = MyRow["CAL2"].ToString();
                    Sect[t].CAL[1] = float.Parse(tempString);
                    tempString = MyRow["CAL3"].ToString();
                    Sect[t].CAL[2] = float.Parse(tempString);
                    tempString = MyRow["CAL4"].ToString();
                    Sect[t].CAL[3] = float.Parse(tempString);
                    tempString = MyRow["CAL5"].ToString();
                    Sect[t].CAL[4] = float.Parse(tempString);
                    tempString = MyRow["CAL6"].ToString();
                    Sect[t].CAL[5] = float.Parse(tempString);

                    tempString = MyRow["MGAL1"].ToString();
                    Sect[t].MGAL[0] = float.Parse(tempString);
                    tempString = MyRow["MGAL2"].ToString();
                    Sect[t].MGAL[1] = float.Parse(tempString);
                    tempString = MyRow["MGAL3"].ToString();
                    Sect[t].MGAL[2] = float.Parse(tempString);
                    tempString = MyRow["MGAL4"].ToString();
                    Sect[t].MGAL[3] = float.Parse(tempString);
                    tempString = MyRow["MGAL5"].ToString();
                    Sect[t].MGAL[4] = float.Parse(tempString);
                    tempString = MyRow["MGAL6"].ToString();
                    Sect[t].MGAL[5] = float.Parse(tempString);

                    // The names ZDEN, ZCOR and PE match the ZDen, ZCor and Pe columns through the
                    // same case-insensitive column lookup.
                    tempString = MyRow["ZDEN"].ToString();
                    Sect[t].ZDEN = float.Parse(tempString);
                    tempString = MyRow["ZCOR"].ToString();
                    Sect[t].ZCOR = float.Parse(tempString);
                    tempString = MyRow["PE"].ToString();
                    Sect[t].PE = float.Parse(tempString);

                    tempString = MyRow["LS_RecordDot"].ToString();
                    Sect[t].RecordDot[0] = float.Parse(tempString);
                    tempString = MyRow["SS_RecordDot"].ToString();
                    Sect[t].RecordDot[1] = float.Parse(tempString);

                    tempString = MyRow["LS_PHA"].ToString();
                    // The PHA and LLD columns are INTEGER, so they are parsed as int; a null value
                    // throws, as with the float columns.
                    Sect[t].PHA[0] = int.Parse(tempString);
                    tempString = MyRow["LS_LLD"].ToString();
                    Sect[t].LLD[0] = int.Parse(tempString);
                    tempString = MyRow["SS_PHA"].ToString();
                    Sect[t].PHA[1] = int.Parse(tempString);
                    tempString = MyRow["SS_LLD"].ToString();
                    Sect[t].LLD[1] = int.Parse(tempString);
                }


                //读取谱数据
                string sqlString = "Select " +
                    " LABEL " +
                    " ,LS_SpmData " +
                    " ,SS_SpmData " +
                    " From " + Tab;

                // A second pass with a data reader fetches the two Image columns, which the row
                // loop above does not parse.
                OleDbCommand comm =
                    new OleDbCommand(sqlString, thisConnection);
                // With SequentialAccess, columns must be read in increasing order, and the loop
                // reads LABEL, then LS, then SS.
                OleDbDataReader reader =
                  comm.ExecuteReader(CommandBehavior.SequentialAccess);

                try
                {
                    byte[] buffer;
                    int j;

 
                    // One buffer is reused for every blob; 2048 bytes hold the 512 four-byte
                    // floats of one spectrum.
                    buffer = new byte[2048];
                    while (reader.Read())
                    {
                        tempString = reader.GetString(0).ToString();
                        tempString = tempString.Replace("Sect", "");
                        t = Convert.ToInt32(tempString) - 1;
                        if (t < 0) t = 0;
                        if (t > 5) t = 5;

                        reader.GetBytes(1, 0, buffer, 0, 2048);
                        for (j = 0; j < 512; j++)
                        {
                            // Float j is read from bytes 4j to 4j+3, so j = 10 uses bytes 40 to
                            // 43, in the machine byte order that BitConverter.GetBytes used when
                            // the data was saved.
                            Sect[t].SpmData[0,j] = BitConverter.ToSingle(buffer, j * 4);
                        }

                        reader.GetBytes(2, 0, buffer, 0, 2048);
                        for (j = 0; j < 512; j++)
                        {
                            Sect[t].SpmData[1,j] = BitConverter.ToSingle(buffer, j * 4);
                        }

                    }
                }
                finally
                {
                    // The reader is disposed even when a row throws, and the exception then
                    // reaches the outer catch and is shown.
                    if (reader != null) reader.Dispose();
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            return;
        }

        //确定数据表是否存在，存在则打开
        public void LoadTable(CaliType type)
        {
            string tabString=PrimaryTab;

            // Clears DS and reloads the header rows before any section data is read.
            LoadBaseTable();

            // TableExist has no CaliType of its own for Coef; it checks the table for the
            // requested type.
            if (!TableExist(type))
            {
                // A missing Calibrate table leaves only CaliInfo loaded, and Sect and Coef keep
                // their current values.
                if (type == CaliType.Calibrate || type == CaliType.Input || type == CaliType.Default)
                    return;
                // For Verify, Before or After with no table of their own, only the coefficients
                // are loaded.
                LoadCoefTable();
            }
            else
            {

                LoadCoefTable();
                if (type == CaliType.Calibrate || type == CaliType.Input || type == CaliType.Default)
                {
                    // Calibrate, Input and Default all read the Calibrate table.
                    LoadCalibrateVerifyTable(PrimaryTab);
                }
                else
                {
                    if (type == CaliType.Verify) tabString = VerifyTab;
                    else if (type == CaliType.Before) tabString = BeforeTab;
                    else if (type == CaliType.After) tabString = AfterTab;

                    LoadCalibrateVerifyTable(tabString);

                }
 
            }
        }

        /// <summary>
        /// Resets every section to zero readings, with PHA 2048, LLD 128 and labels "Sect1" to
        /// "Sect6", and resets the coefficients to gain 1, offset 0 and label "Coef1"; SpmData is
        /// left unchanged.
        /// </summary>
        private void InitCaliData()
        {
            int i;

            for (i = 0; i < 6; i++)
            {
                Sect[i].STD[0] = 0;
                Sect[i].STD[1] = 0;

                Sect[i].CAL[0] = 0;
                Sect[i].CAL[1] = 0;
                Sect[i].CAL[2] = 0;
                Sect[i].CAL[3] = 0;
                Sect[i].CAL[4] = 0;
                Sect[i].CAL[5] = 0;

                Sect[i].MGAL[0] = 0;
                Sect[i].MGAL[1] = 0;
                Sect[i].MGAL[2] = 0;
                Sect[i].MGAL[3] = 0;
                Sect[i].MGAL[4] = 0;
                Sect[i].MGAL[5] = 0;

                Sect[i].ZDEN = 0;
                Sect[i].ZCOR = 0;
                Sect[i].PE = 0;

                Sect[i].RecordDot[0] = 0;
                Sect[i].RecordDot[1] = 0;

                Sect[i].PHA[0] = 2048;
                Sect[i].LLD[0] = 128;
                Sect[i].PHA[1] = 2048;
                Sect[i].LLD[1] = 128;

                Sect[i].Label = String.Format("Sect{0}", i + 1);
            }

            for (i = 0; i < 1; i++)
            {
                Coef[i].Spm_K[0] = (float)1.0;
                Coef[i].Spm_B[0] = (float)0.0;

                Coef[i].Spm_K[1] = (float)1.0;
                Coef[i].Spm_B[1] = (float)0.0;

                Coef[i].Spm_K[2] = (float)1.0;
                Coef[i].Spm_B[2] = (float)0.0;

                Coef[i].ZDEN[0] = 0;
                Coef[i].ZDEN[1] = 0;
                Coef[i].ZDEN[2] = 0;
                Coef[i].ZDEN[3] = 0;
                Coef[i].ZDEN[4] = 0;
                Coef[i].ZDEN[5] = 0;

                Coef[i].BKG[0] = 0;
                Coef[i].BKG[1] = 0;
                Coef[i].BKG[2] = 0;
                Coef[i].BKG[3] = 0;
                Coef[i].BKG[4] = 0;
                Coef[i].BKG[5] = 0;

                Coef[i].Label = String.Format("Coef{0}", i + 1);
            }
        }
        //保存表
        public void SaveTable(CaliType type)
        {
            // Reloads CaliInfo so that SaveCaliTable works on the current header rows, then writes
            // the header before the section data.
            LoadBaseTable();
            string tabString = PrimaryTab;

            // For calibrating types this step also drops the Verify, Before and After tables, so
            // they must be recreated before their next save.
            SaveCaliTable(type);

            if (type == CaliType.Calibrate || type == CaliType.Input || type == CaliType.Default)
            {
                // Only a calibration writes the Coef table; the Verify, Before and After saves
                // leave the stored coefficients as they are.
                UpdateCoefTable();
                UpdateCalibrateVerifyTable(PrimaryTab);
            }
            else
            {

                if (type == CaliType.Verify) tabString = VerifyTab;
                else if (type == CaliType.Before) tabString = BeforeTab;
                else if (type == CaliType.After) tabString = AfterTab;

                UpdateCalibrateVerifyTable(tabString);

            }

        }

        private void UpdateCoefTable()
        {
            OleDbDataAdapter cmd;

            cmd = new
                OleDbDataAdapter("SELECT *  FROM Coef", thisConnection);
            // This Fill sits outside any try, so a missing Coef table throws out of SaveTable
            // instead of being shown in a message box.
            cmd.Fill(DS, CoefTab);

            DataRow MyRow;
            DataColumn[] PK = new DataColumn[1];
            PK[0] = DS.Tables[CoefTab].Columns["LABEL"];
            // The primary key must be set before Rows.Find, because Find works only on a keyed
            // table.
            DS.Tables[CoefTab].PrimaryKey = PK;


            // Only "Coef1" is written, which matches the single Coef entry.
            for (int i = 0; i < 1; i++)
            {
                string tempString = String.Format("Coef{0}", i + 1);

                MyRow = DS.Tables[CoefTab].Rows.Find(tempString);
                // A missing row is added with the state Added, so SaveCaliData inserts it rather
                // than updating it.
                if (MyRow == null)
                {
                    MyRow = DS.Tables[CoefTab].NewRow();
                    MyRow["LABEL"] = tempString;
                    DS.Tables[CoefTab].Rows.Add(MyRow);
                }


                MyRow["LS_K"] = Coef[i].Spm_K[0];
                MyRow["LS_B"] = Coef[i].Spm_B[0];

                MyRow["SS_K"] = Coef[i].Spm_K[1];
                MyRow["SS_B"] = Coef[i].Spm_B[1];             

                MyRow["PE_K"] = Coef[i].Spm_K[2];
                MyRow["PE_B"] = Coef[i].Spm_B[2]; 


                MyRow["ZDEN1"] = Coef[i].ZDEN[0];
                MyRow["ZDEN2"] = Coef[i].ZDEN[1];
                MyRow["ZDEN3"] = Coef[i].ZDEN[2];
                MyRow["ZDEN4"] = Coef[i].ZDEN[3];
                MyRow["ZDEN5"] = Coef[i].ZDEN[4];
                MyRow["ZDEN6"] = Coef[i].ZDEN[5];

                MyRow["BKG1"] = Coef[i].BKG[0];
                MyRow["BKG2"] = Coef[i].BKG[1];
                MyRow["BKG3"] = Coef[i].BKG[2];
                MyRow["BKG4"] = Coef[i].BKG[3];
                MyRow["BKG5"] = Coef[i].BKG[4];
                MyRow["BKG6"] = Coef[i].BKG[5];
            }

            SaveCaliData(CoefTab);
        }

        private void UpdateCalibrateVerifyTable(string TabLabel)
        {
            OleDbDataAdapter cmd;

            cmd = new
                OleDbDataAdapter("SELECT *  FROM " + TabLabel, thisConnection);
            // The target table must already exist, for example through CreateCaliTypeTable;
            // otherwise Fill throws out of SaveTable.
            cmd.Fill(DS, TabLabel);

            DataRow MyRow;
            DataColumn[] PK = new DataColumn[1];
            PK[0] = DS.Tables[TabLabel].Columns["LABEL"];
            DS.Tables[TabLabel].PrimaryKey = PK;


            // Rows "Sect1" to "Sect6" are found or added, so after a save each of the six labels
            // has exactly one row.
            for (int i = 0; i < 6; i++)
            {
                string tempString = String.Format("Sect{0}", i + 1);

                MyRow = DS.Tables[TabLabel].Rows.Find(tempString);
                if (MyRow == null)
                {
                    MyRow = DS.Tables[TabLabel].NewRow();
                    MyRow["LABEL"] = tempString;
                    DS.Tables[TabLabel].Rows.Add(MyRow);
                }


                MyRow["Low_Std"] = Sect[i].STD[0];
                MyRow["High_Std"] = Sect[i].STD[1];

                MyRow["CAL1"] = Sect[i].CAL[0];
                MyRow["CAL2"] = Sect[i].CAL[1];
                MyRow["CAL3"] = Sect[i].CAL[2];
                MyRow["CAL4"] = Sect[i].CAL[3];
                MyRow["CAL5"] = Sect[i].CAL[4];
                MyRow["CAL6"] = Sect[i].CAL[5];

                MyRow["MGAL1"] = Sect[i].MGAL[0];
                MyRow["MGAL2"] = Sect[i].MGAL[1];
                MyRow["MGAL3"] = Sect[i].MGAL[2];
                MyRow["MGAL4"] = Sect[i].MGAL[3];
                MyRow["MGAL5"] = Sect[i].MGAL[4];
                MyRow["MGAL6"] = Sect[i].MGAL[5];

                MyRow["ZDEN"] = Sect[i].ZDEN;
                MyRow["ZCOR"] = Sect[i].ZCOR;
                MyRow["PE"] = Sect[i].PE;

                MyRow["LS_PHA"] = Sect[i].PHA[0];
                MyRow["LS_LLD"] = Sect[i].LLD[0];
                MyRow["SS_PHA"] = Sect[i].PHA[1];
                MyRow["SS_LLD"] = Sect[i].LLD[1];
                MyRow["LS_RecordDot"] = Sect[i].RecordDot[0];
                MyRow["SS_RecordDot"] = Sect[i].RecordDot[1];

                // Packs the spectrum as raw bytes, with float j at offsets 4j to 4j+3; for
                // example, j = 511 fills bytes 2044 to 2047, which is the layout
                // LoadCalibrateVerifyTable reads back.
                byte[] BufferByte = new byte[2048];
                byte[] tempByte = new byte[4];

                for (int j = 0; j < 512; j++)
                {
                    tempByte = BitConverter.GetBytes(Sect[i].SpmData[0, j]);
                    Buffer.BlockCopy(tempByte, 0, BufferByte, j * 4, 4);
                }
                MyRow["LS_SpmData"] = BufferByte;

                // A separate array is used so that the two columns do not share one buffer.
                byte[] BufferByte1 = new byte[2048];

                for (int j = 0; j < 512; j++)
                {
                    tempByte = BitConverter.GetBytes(Sect[i].SpmData[1, j]);
                    Buffer.BlockCopy(tempByte, 0, BufferByte1, j * 4, 4);
                }
                MyRow["SS_SpmData"] = BufferByte1;
            }

            SaveCaliData(TabLabel);
        }

        public void SaveCaliTable(CaliType type)
        {
            // A new calibration drops the Verify, Before and After tables and every header row
            // except the Calibrate row, so no check results remain from the previous calibration.
            if (type == CaliType.Input || type == CaliType.Calibrate || type == CaliType.Default)
            {
                //如果成功重新做刻度，则删除效验数据表
                if (TableExist(CaliType.Verify)) DeleteTable(VerifyTab);
                if (TableExist(CaliType.Before)) DeleteTable(BeforeTab);
                if (TableExist(CaliType.After)) DeleteTable(AfterTab);
                
                int i;
                // LoadBaseTable leaves every row Unchanged, so Delete only marks each row as
                // Deleted and keeps it in the collection; Count stays fixed and each row is
                // visited once.
                for (i=0;i<DS.Tables[CaliTab].Rows.Count;i++)
                    if (DS.Tables[CaliTab].Rows[i]["LABEL"].ToString() != PrimaryTab)
                    {
                        DS.Tables[CaliTab].Rows[i].Delete();
                    }


                OleDbDataAdapter cmd1;
                OleDbCommandBuilder cb;
                // The command builder derives a DELETE from this SELECT and the table's LABEL key,
                // and Update sends the marked deletions to the file.
                cmd1 = new OleDbDataAdapter("SELECT *  FROM CaliInfo", thisConnection);
                cb = new OleDbCommandBuilder(cmd1);
                cmd1.Update(DS, CaliTab);
            }

            // Input and Default map to the Calibrate table, just as Calibrate does.
            string tabLabel = TypeToTableName(type);

            DataRow MyRow;
            DataColumn[] PK = new DataColumn[1];
            PK[0] = DS.Tables[CaliTab].Columns["LABEL"];
            // The key is set here because Find needs it and LoadBaseTable does not set one.
            DS.Tables[CaliTab].PrimaryKey = PK;

            // An existing header row for this table is updated in place; otherwise a new row is
            // added.
            MyRow = DS.Tables[CaliTab].Rows.Find(tabLabel);
            if (MyRow == null)
            {
                MyRow = DS.Tables[CaliTab].NewRow();
                MyRow["LABEL"] = tabLabel;
                DS.Tables[CaliTab].Rows.Add(MyRow);
            }


            MyRow["ToolSN"] = ToolNum;
            MyRow["ToolName"] = ToolName;
            MyRow["FormatFile"] = FormatFile;
            MyRow["SourceSN"] = SourceNum;
            MyRow["Operator"] = Operator;
            // The current time is passed to the DateTime column as a string in the current culture
            // format.
            MyRow["CaliTime"] = DateTime.Now.ToString();
            MyRow["SampleTime"] = SampleTime;
            MyRow["TableName"] = tabLabel;
 

            SaveCaliData(CaliTab);
        }

        private void SaveCaliData(string TabLabel)
        {
            // The command builder generates INSERT, UPDATE and DELETE commands from this SELECT,
            // and Update applies the added, modified and deleted rows of the DS table; errors are
            // shown instead of thrown.
            try
            {
                OleDbDataAdapter cmd;
                OleDbCommandBuilder cb;

                cmd = new OleDbDataAdapter("SELECT * FROM " + TabLabel, thisConnection);
                cb = new OleDbCommandBuilder(cmd);
                cmd.Update(DS, TabLabel);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            return;
        }

        //新建该类型的数据表
        public void CreateCaliTypeTable(CaliType type)
        {
            string tabLabel = TypeToTableName(type);

            // Calibrate, Input and Default get the Calibrate table, and all other types get a
            // verify-style table; an existing table makes the CREATE throw to the caller.
            if (tabLabel == PrimaryTab)
            {
                CreatePrimaryTable(tabLabel);
                return;
            }

            CreateVerifyTable(tabLabel);
            return;
        }

        private string TypeToTableName(CaliType type)
        {
            // Any value not handled in the switch below falls back to the Calibrate table.
            string tabLabel = PrimaryTab;

            switch ((int)type)
            {
                case (int)CaliType.Calibrate:
                    tabLabel = PrimaryTab;
                    break;
                case (int)CaliType.Verify:
                    tabLabel = VerifyTab;
                    break;
                case (int)CaliType.Before:
                    tabLabel = BeforeTab;
                    break;
                case (int)CaliType.After:
                    tabLabel = AfterTab;
                    break;
                case (int)CaliType.Input:
                    tabLabel = PrimaryTab;
                    break;
                case (int)CaliType.Default:
                    tabLabel = PrimaryTab;
                    break;

            }

            return tabLabel;
        }
        //确定该类型表是否存在
        public bool TableExist(CaliType type)
        {
            bool rt = false;
            string tabLabel = TypeToTableName(type);

            try
            {
                // The probe runs a SELECT through ExecuteNonQuery, and any failure, including a
                // closed connection, is reported as the table not existing.
                string sqlCmd = "SELECT * FROM " + tabLabel;
                ExeSQLCmd(sqlCmd);
                rt = true;
            }
            catch (Exception)
            {
                rt = false;
            }

            return rt;
        }

    }
}
