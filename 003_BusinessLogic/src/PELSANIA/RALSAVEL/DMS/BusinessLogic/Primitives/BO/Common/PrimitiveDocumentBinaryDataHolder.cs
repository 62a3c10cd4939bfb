/*
 * Serializable holder that adds document metadata to the binary data in BinaryDataHolder. It
 * records the document GUID, the binary data kind as both a nullable enum ID and an object, the
 * file name, a separate name used when writing, and the creation date. All members are plain
 * get/set with no validation. The kind ID and kind object are not kept in step by this class.
 */
using System;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common.Dictionaries;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common
{
  [Serializable]
  public class PrimitiveDocumentBinaryDataHolder : BinaryDataHolder
  {
    #region Pola

    /// <summary>
    /// Nullable, so null stands for a kind that has not been set.
    /// </summary>
    private EnumBinaryDataKind? binaryDataKindID;
    private string primitiveDocumentGuid;
    private string fileName;
    /// <summary>
    /// Defaults to DateTime.MinValue until assigned.
    /// </summary>
    private DateTime createdDate;
    private BaseBinaryDataKind binaryDataKind;
    /// <summary>
    /// Kept separate from FileName, so the written name can differ from the stored one.
    /// </summary>
    private string fileNameForWrite;

    #endregion

    #region Właściwości

    public EnumBinaryDataKind? BinaryDataKindID
    {
      get
      {
        return binaryDataKindID;
      }
      set
      {
        binaryDataKindID = value;
      }
    }

    public string PrimitiveDocumentGuid
    {
      get
      {
        return primitiveDocumentGuid;
      }
      set
      {
        primitiveDocumentGuid = value;
      }
    }

    public string FileName
    {
      get
      {
        return fileName;
      }
      set
      {
        fileName = value;
      }
    }

    public DateTime CreatedDate
    {
      get
      {
        return createdDate;
      }
      set
      {
        createdDate = value;
      }
    }

    public BaseBinaryDataKind BinaryDataKind
    {
      get
      {
        return binaryDataKind;
      }
      set
      {
        binaryDataKind = value;
      }
    }

    public string FileNameForWrite
    {
      get
      {
        return fileNameForWrite;
      }
      set
      {
        fileNameForWrite = value;
      }
    }

    #endregion
  }
}
