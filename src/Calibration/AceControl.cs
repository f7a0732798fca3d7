/*
 * Wraps an object from a separately loaded assembly and reaches its members through reflection.
 * The constructor stores the object and then calls LoadAceCtrl, which loads the assembly from a
 * fixed path, finds the type, one method, the DS property and two fields, and reads DS once. The
 * two array properties and Send_100KDenSpm_Cmd then use those cached lookups against the stored
 * object. If loading fails, only a message box is shown and the cached lookups stay null.
 */
using System;
using System.Data;
using System.Reflection;
using System.Windows.Forms;

namespace Calibration
{
    class AceControl
    {
        object rObject;
        Type rType;

        MethodInfo Method_Send_100KDenSpm_Cmd;
        public DataSet DS;


        PropertyInfo propDS;
        FieldInfo field_PHA_LLD_DENLS;
        FieldInfo field_PHA_LLD_DENSS;

        /// <summary>
        /// Get and set act directly on the wrapped object's field, so the array returned is
        /// whatever that object holds at the moment of the call.
        /// </summary>
        public int[] PHA_LLD_DENLS
        {
            get
            {
                return (int[])field_PHA_LLD_DENLS.GetValue(rObject);
            }
            set
            {
                field_PHA_LLD_DENLS.SetValue(rObject, value);
            }
        }

        public int[] PHA_LLD_DENSS
        {
            get
            {
                return (int[])field_PHA_LLD_DENSS.GetValue(rObject);
            }
            set
            {
                field_PHA_LLD_DENSS.SetValue(rObject, value);
            }
        }


        public AceControl(object AceCtrl)
        {
            rObject = AceCtrl;
            LoadAceCtrl();
        }

        public void LoadAceCtrl()
        {
            try
            {
                Assembly library = Assembly.LoadFrom("D:/Ace/Bin/LogBin/AceSample.dll");
                rType = library.GetType("AceSample.AceControl");
                Method_Send_100KDenSpm_Cmd = rType.GetMethod("Send_100KDenSpm_Cmd");
                propDS = rType.GetProperty("DS");
                // DS keeps the reference read at load time; if the wrapped object later assigns a
                // new DataSet, DS still points to the old one.
                DS = (DataSet)propDS.GetValue(rObject, null);
            

                field_PHA_LLD_DENLS = rType.GetField("PHA_LLD_DENLS");
                field_PHA_LLD_DENSS = rType.GetField("PHA_LLD_DENSS");

            }
            catch (Exception ex)
            {
                // After a failure, the cached members remain null, so later property access or
                // Send_100KDenSpm_Cmd throws NullReferenceException.
                MessageBox.Show(ex.Message);
            }
        }

        public void Send_100KDenSpm_Cmd()
        {
            // The call passes no arguments, so the target method must take none.
            Method_Send_100KDenSpm_Cmd.Invoke(rObject, null);

        }

        public void UpdateData()
        {


        }
    }
}
