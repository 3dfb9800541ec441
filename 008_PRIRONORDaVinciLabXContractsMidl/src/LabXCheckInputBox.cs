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

    public class LabXCheckInputBox : LabXInputBox, ICustomSerializable
    {

        #region Public members


[GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public bool IsChecked
{
	get;
	set;
}



        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            LabXCheckInputBox o = obj as LabXCheckInputBox;
            if (o == null)
                return false;
            if (Object.ReferenceEquals(this, obj))
                return true;
            return Equals(o);
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(LabXCheckInputBox typedObject)
        {
            if (typedObject == null)
                return false;
            #region if(!Equals((LabXInputBox) typedObject))return false;
if (!Equals((LabXInputBox)typedObject)) return false;


            #endregion
            #region if(IsChecked != typedObject.IsChecked)return false;
if (IsChecked != typedObject.IsChecked) return false;


            #endregion
            return true;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hashcode = 17;
            hashcode = (hashcode * 23) + base.GetHashCode();
            #region hashcode = hashcode * 23 + IsChecked.GetHashCode();
hashcode = hashcode * 23 + IsChecked.GetHashCode();


            #endregion
            return hashcode;
        }

        #endregion

        #region Implementation of ICustomSerializable

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override byte HierarchyId { get { return 7; } }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void GetObjectData(SerializerWriter writer)
        {
            base.GetObjectData(writer);
            #region writer.Write(IsChecked);
writer.Write(IsChecked);


            #endregion
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void SetObjectData(SerializerReader reader)
        {
            base.SetObjectData(reader);
            #region IsChecked = reader.ReadBool();
IsChecked = reader.ReadBool();


            #endregion
        }

        #endregion

    }

    #endregion
}
