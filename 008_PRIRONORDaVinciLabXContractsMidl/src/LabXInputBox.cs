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

    public class LabXInputBox : LabXButtonBase, ICustomSerializable
    {

        #region Public members


[GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public bool EmptyBaseClassDummyField
{
	get;
	set;
}



        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override bool Equals(object obj)
        {
            LabXInputBox o = obj as LabXInputBox;
            if (o == null)
                return false;
            if (Object.ReferenceEquals(this, obj))
                return true;
            return Equals(o);
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected bool Equals(LabXInputBox typedObject)
        {
            if (typedObject == null)
                return false;
            #region if(!Equals((LabXButtonBase) typedObject))return false;
if (!Equals((LabXButtonBase)typedObject)) return false;


            #endregion
            #region if(EmptyBaseClassDummyField != typedObject.EmptyBaseClassDummyField)return false;
if (EmptyBaseClassDummyField != typedObject.EmptyBaseClassDummyField) return false;


            #endregion
            return true;
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override int GetHashCode()
        {
            int hashcode = 17;
            hashcode = (hashcode * 23) + base.GetHashCode();
            #region hashcode = hashcode * 23 + EmptyBaseClassDummyField.GetHashCode();
hashcode = hashcode * 23 + EmptyBaseClassDummyField.GetHashCode();


            #endregion
            return hashcode;
        }

        #endregion

        #region Implementation of ICustomSerializable

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override byte HierarchyId { get { return 4; } }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void GetObjectData(SerializerWriter writer)
        {
            base.GetObjectData(writer);
            #region writer.Write(EmptyBaseClassDummyField);
writer.Write(EmptyBaseClassDummyField);


            #endregion
        }

        [GeneratedCode("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public override void SetObjectData(SerializerReader reader)
        {
            base.SetObjectData(reader);
            #region EmptyBaseClassDummyField = reader.ReadBool();
EmptyBaseClassDummyField = reader.ReadBool();


            #endregion
        }

        #endregion

    }

    #endregion
}
