// *******************************************************************
// MT.Spectra.Tools.MidlCodeGenerator, Build 4.1.177.4
// *******************************************************************
// ******** GENERATED CODE, DO NOT ALTER THIS FILE MANUALLY **********
// *******************************************************************

using System;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    #region Module LabXInputBox.Element

    public class LabXSelectionInputBox : LabXInputBox, ICustomSerializable
    {

        #region Public members


[GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public string[] Options
{
	get;
	set;
}




[GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public int PreSelectedIndex
{
	get;
	set;
}




[GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public string CoachmarkText
{
	get;
	set;
}



        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            LabXSelectionInputBox o = obj as LabXSelectionInputBox;
            if (o == null)
                return false;
            if (Object.ReferenceEquals(this, obj))
                return true;
            return Equals(o);
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(LabXSelectionInputBox typedObject)
        {
            if (typedObject == null)
                return false;
            #region if(!Equals((LabXInputBox) typedObject))return false;
if (!Equals((LabXInputBox)typedObject)) return false;


            #endregion
            #region if(!EqualsHelper.Equals<string>(Options,typedObject.Options))return false;
if (!EqualsHelper.Equals<string>(Options, typedObject.Options)) return false;


            #endregion
            #region if(PreSelectedIndex != typedObject.PreSelectedIndex)return false;
if (PreSelectedIndex != typedObject.PreSelectedIndex) return false;


            #endregion
            #region if(!EqualsHelper.Equals(CoachmarkText,typedObject.CoachmarkText))return false;
if (!EqualsHelper.Equals(CoachmarkText, typedObject.CoachmarkText)) return false;


            #endregion
            return true;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hashcode = 17;
            hashcode = (hashcode * 23) + base.GetHashCode();
            #region hashcode = hashcode * 23 + HashCodeHelper.GetHashCode(Options);
hashcode = hashcode * 23 + HashCodeHelper.GetHashCode(Options);


            #endregion
            #region hashcode = hashcode * 23 + PreSelectedIndex.GetHashCode();
hashcode = hashcode * 23 + PreSelectedIndex.GetHashCode();


            #endregion
            #region hashcode = hashcode * 23 + HashCodeHelper.GetHashCode(CoachmarkText);
hashcode = hashcode * 23 + HashCodeHelper.GetHashCode(CoachmarkText);


            #endregion
            return hashcode;
        }

        #endregion

        #region Implementation of ICustomSerializable

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override byte HierarchyId { get { return 9; } }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void GetObjectData(SerializerWriter writer)
        {
            base.GetObjectData(writer);
            #region writer.Write(Options, 1024, 255);
writer.Write(Options, 1024, 255);


            #endregion
            #region writer.Write(PreSelectedIndex);
writer.Write(PreSelectedIndex);


            #endregion
            #region writer.Write(CoachmarkText, 1024);
writer.Write(CoachmarkText, 1024);


            #endregion
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void SetObjectData(SerializerReader reader)
        {
            base.SetObjectData(reader);
            #region Options = reader.ReadArrayString();
Options = reader.ReadArrayString();


            #endregion
            #region PreSelectedIndex = reader.ReadInt32();
PreSelectedIndex = reader.ReadInt32();


            #endregion
            #region CoachmarkText = reader.ReadString();
CoachmarkText = reader.ReadString();


            #endregion
        }

        #endregion

    }

    #endregion
}
