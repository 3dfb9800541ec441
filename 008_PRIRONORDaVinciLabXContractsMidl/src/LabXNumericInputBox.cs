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

    public class LabXNumericInputBox : LabXInputBox, ICustomSerializable
    {

        #region Public members


[GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public RpcDecimal Value
{
	get;
	set;
}




[GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public string Prefix
{
	get;
	set;
}




[GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public string Suffix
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
public NumericKeyboardType KeyboardType
{
	get;
	set;
}




[GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public bool HasCaptureWeightButton
{
	get;
	set;
}



        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            LabXNumericInputBox o = obj as LabXNumericInputBox;
            if (o == null)
                return false;
            if (Object.ReferenceEquals(this, obj))
                return true;
            return Equals(o);
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(LabXNumericInputBox typedObject)
        {
            if (typedObject == null)
                return false;
            #region if(!Equals((LabXInputBox) typedObject))return false;
if (!Equals((LabXInputBox)typedObject)) return false;


            #endregion
            #region if(!EqualsHelper.Equals(Value,typedObject.Value))return false;
if (!EqualsHelper.Equals(Value, typedObject.Value)) return false;


            #endregion
            #region if(!EqualsHelper.Equals(Prefix,typedObject.Prefix))return false;
if (!EqualsHelper.Equals(Prefix, typedObject.Prefix)) return false;


            #endregion
            #region if(!EqualsHelper.Equals(Suffix,typedObject.Suffix))return false;
if (!EqualsHelper.Equals(Suffix, typedObject.Suffix)) return false;


            #endregion
            #region if(!EqualsHelper.Equals(CoachmarkText,typedObject.CoachmarkText))return false;
if (!EqualsHelper.Equals(CoachmarkText, typedObject.CoachmarkText)) return false;


            #endregion
            #region if(KeyboardType != typedObject.KeyboardType)return false;
if (KeyboardType != typedObject.KeyboardType) return false;


            #endregion
            #region if(HasCaptureWeightButton != typedObject.HasCaptureWeightButton)return false;
if (HasCaptureWeightButton != typedObject.HasCaptureWeightButton) return false;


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
            #region hashcode = hashcode * 23 + HashCodeHelper.GetHashCode(Prefix);
hashcode = hashcode * 23 + HashCodeHelper.GetHashCode(Prefix);


            #endregion
            #region hashcode = hashcode * 23 + HashCodeHelper.GetHashCode(Suffix);
hashcode = hashcode * 23 + HashCodeHelper.GetHashCode(Suffix);


            #endregion
            #region hashcode = hashcode * 23 + HashCodeHelper.GetHashCode(CoachmarkText);
hashcode = hashcode * 23 + HashCodeHelper.GetHashCode(CoachmarkText);


            #endregion
            #region hashcode = hashcode * 23 + KeyboardType.GetHashCode();
hashcode = hashcode * 23 + KeyboardType.GetHashCode();


            #endregion
            #region hashcode = hashcode * 23 + HasCaptureWeightButton.GetHashCode();
hashcode = hashcode * 23 + HasCaptureWeightButton.GetHashCode();


            #endregion
            return hashcode;
        }

        #endregion

        #region Implementation of ICustomSerializable

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override byte HierarchyId { get { return 10; } }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void GetObjectData(SerializerWriter writer)
        {
            base.GetObjectData(writer);
            #region writer.Write((ICustomSerializable) Value);
writer.Write((ICustomSerializable)Value);


            #endregion
            #region writer.Write(Prefix, 1024);
writer.Write(Prefix, 1024);


            #endregion
            #region writer.Write(Suffix, 1024);
writer.Write(Suffix, 1024);


            #endregion
            #region writer.Write(CoachmarkText, 1024);
writer.Write(CoachmarkText, 1024);


            #endregion
            #region writer.Write((Enum) KeyboardType);
writer.Write((Enum)KeyboardType);


            #endregion
            #region writer.Write(HasCaptureWeightButton);
writer.Write(HasCaptureWeightButton);


            #endregion
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void SetObjectData(SerializerReader reader)
        {
            base.SetObjectData(reader);
            #region Value = reader.Read<RpcDecimal>();
Value = reader.Read<RpcDecimal>();


            #endregion
            #region Prefix = reader.ReadString();
Prefix = reader.ReadString();


            #endregion
            #region Suffix = reader.ReadString();
Suffix = reader.ReadString();


            #endregion
            #region CoachmarkText = reader.ReadString();
CoachmarkText = reader.ReadString();


            #endregion
            #region KeyboardType = reader.ReadEnum<NumericKeyboardType>();
KeyboardType = reader.ReadEnum<NumericKeyboardType>();


            #endregion
            #region HasCaptureWeightButton = reader.ReadBool();
HasCaptureWeightButton = reader.ReadBool();


            #endregion
        }

        #endregion

    }

    #endregion
}
