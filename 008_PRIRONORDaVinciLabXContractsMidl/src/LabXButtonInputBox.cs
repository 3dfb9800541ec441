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

    public class LabXButtonInputBox : LabXInputBox, ICustomSerializable
    {

        #region Public members


[GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public string Value
{
	get;
	set;
}




[GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public ButtonInputBoxIcon Icon
{
	get;
	set;
}



        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            LabXButtonInputBox o = obj as LabXButtonInputBox;
            if (o == null)
                return false;
            if (Object.ReferenceEquals(this, obj))
                return true;
            return Equals(o);
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(LabXButtonInputBox typedObject)
        {
            if (typedObject == null)
                return false;
            #region if(!Equals((LabXInputBox) typedObject))return false;
if (!Equals((LabXInputBox)typedObject)) return false;


            #endregion
            #region if(!EqualsHelper.Equals(Value,typedObject.Value))return false;
if (!EqualsHelper.Equals(Value, typedObject.Value)) return false;


            #endregion
            #region if(Icon != typedObject.Icon)return false;
if (Icon != typedObject.Icon) return false;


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
            #region hashcode = hashcode * 23 + Icon.GetHashCode();
hashcode = hashcode * 23 + Icon.GetHashCode();


            #endregion
            return hashcode;
        }

        #endregion

        #region Implementation of ICustomSerializable

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override byte HierarchyId { get { return 5; } }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void GetObjectData(SerializerWriter writer)
        {
            base.GetObjectData(writer);
            #region writer.Write(Value, 1024);
writer.Write(Value, 1024);


            #endregion
            #region writer.Write((Enum) Icon);
writer.Write((Enum)Icon);


            #endregion
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void SetObjectData(SerializerReader reader)
        {
            base.SetObjectData(reader);
            #region Value = reader.ReadString();
Value = reader.ReadString();


            #endregion
            #region Icon = reader.ReadEnum<ButtonInputBoxIcon>();
Icon = reader.ReadEnum<ButtonInputBoxIcon>();


            #endregion
        }

        #endregion

    }

    #endregion
}
