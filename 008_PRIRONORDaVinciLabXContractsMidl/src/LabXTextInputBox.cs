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

    public class LabXTextInputBox : LabXInputBox, ICustomSerializable
    {

        #region Public members


[GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public string Value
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
public int Lines
{
	get;
	set;
}




[GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public bool ReadOnlyAppearance
{
	get;
	set;
}



        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            LabXTextInputBox o = obj as LabXTextInputBox;
            if (o == null)
                return false;
            if (Object.ReferenceEquals(this, obj))
                return true;
            return Equals(o);
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(LabXTextInputBox typedObject)
        {
            if (typedObject == null)
                return false;
            #region if(!Equals((LabXInputBox) typedObject))return false;
if (!Equals((LabXInputBox)typedObject)) return false;


            #endregion
            #region if(!EqualsHelper.Equals(Value,typedObject.Value))return false;
if (!EqualsHelper.Equals(Value, typedObject.Value)) return false;


            #endregion
            #region if(!EqualsHelper.Equals(CoachmarkText,typedObject.CoachmarkText))return false;
if (!EqualsHelper.Equals(CoachmarkText, typedObject.CoachmarkText)) return false;


            #endregion
            #region if(Lines != typedObject.Lines)return false;
if (Lines != typedObject.Lines) return false;


            #endregion
            #region if(ReadOnlyAppearance != typedObject.ReadOnlyAppearance)return false;
if (ReadOnlyAppearance != typedObject.ReadOnlyAppearance) return false;


            #endregion
            return true;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hashcode = 17;
            hashcode = (hashcode * 23) + base.GetHashCode();
            #region hashcode = hashcode * 23 + HashCodeHelper.GetHashCode(Value);
hashcode = hashcode * 23 + HashCodeHelper.GetHashCode(Value);


            #endregion
            #region hashcode = hashcode * 23 + HashCodeHelper.GetHashCode(CoachmarkText);
hashcode = hashcode * 23 + HashCodeHelper.GetHashCode(CoachmarkText);


            #endregion
            #region hashcode = hashcode * 23 + Lines.GetHashCode();
hashcode = hashcode * 23 + Lines.GetHashCode();


            #endregion
            #region hashcode = hashcode * 23 + ReadOnlyAppearance.GetHashCode();
hashcode = hashcode * 23 + ReadOnlyAppearance.GetHashCode();


            #endregion
            return hashcode;
        }

        #endregion

        #region Implementation of ICustomSerializable

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override byte HierarchyId { get { return 6; } }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void GetObjectData(SerializerWriter writer)
        {
            base.GetObjectData(writer);
            #region writer.Write(Value, 1024);
writer.Write(Value, 1024);


            #endregion
            #region writer.Write(CoachmarkText, 1024);
writer.Write(CoachmarkText, 1024);


            #endregion
            #region writer.Write(Lines);
writer.Write(Lines);


            #endregion
            #region writer.Write(ReadOnlyAppearance);
writer.Write(ReadOnlyAppearance);


            #endregion
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void SetObjectData(SerializerReader reader)
        {
            base.SetObjectData(reader);
            #region Value = reader.ReadString();
Value = reader.ReadString();


            #endregion
            #region CoachmarkText = reader.ReadString();
CoachmarkText = reader.ReadString();


            #endregion
            #region Lines = reader.ReadInt32();
Lines = reader.ReadInt32();


            #endregion
            #region ReadOnlyAppearance = reader.ReadBool();
ReadOnlyAppearance = reader.ReadBool();


            #endregion
        }

        #endregion

    }

    #endregion
}
