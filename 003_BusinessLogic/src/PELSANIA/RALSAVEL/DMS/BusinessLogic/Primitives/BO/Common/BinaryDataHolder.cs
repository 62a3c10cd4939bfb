using System;
using PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.Enumerators;
using PELSANIA.RALSAVEL.DMS.Common.Helpers;

namespace PELSANIA.RALSAVEL.DMS.BusinessLogic.Primitives.BO.Common
{
  [Serializable]
  public class BinaryDataHolder
  {
    public static readonly EnumBinaryDataStoringMethod DefaultBinaryDataStoringMethodID = EnumBinaryDataStoringMethod.ZippedData;

    #region Pola

    private byte[] binaryData;
    private string binaryDataHash;
    private EnumBinaryDataStoringMethod? binaryDataStoringMethodID;

    #endregion

    #region Właściwości publiczne

    public byte[] BinaryData
    {
      get
      {
        return binaryData;
      }
      set
      {
        binaryData = value;
      }
    }

    public string BinaryDataHash
    {
      get
      {
        return binaryDataHash;
      }
      set
      {
        binaryDataHash = value;
      }
    }

    public EnumBinaryDataStoringMethod? BinaryDataStoringMethodID
    {
      get
      {
        return binaryDataStoringMethodID;
      }
      set
      {
        binaryDataStoringMethodID = value;
      }
    }

    #endregion

    #region Właściwości protected

    protected EnumBinaryDataStoringMethod NotNullableBinaryDataStoringMethodID
    {
      get
      {
        return (BinaryDataStoringMethodID ?? default(EnumBinaryDataStoringMethod));
      }
    }

    #endregion

    #region Metody publiczne

    public void EnsureBinaryDataProperties(EnumBinaryDataStoringMethod binaryDataStoringMethodID, string zipEntryNameBeforeClean, DateTime zipEntryDateTime)
    {
      if(BinaryData == null)
      {
        BinaryDataHash = null;  // Zawsze ustawiane niezależnie od binaryDataHash
        BinaryDataStoringMethodID = null;
      }
      else
      {
        if(binaryDataStoringMethodID == EnumBinaryDataStoringMethod.UnchangedData)
        {
          if(NotNullableBinaryDataStoringMethodID != binaryDataStoringMethodID)
          {
            BinaryData = GetUnchangedBinaryData();
          }

          EnsureUnchangedBinaryDataHash();

          BinaryDataStoringMethodID = binaryDataStoringMethodID;
        }
        else if(binaryDataStoringMethodID == EnumBinaryDataStoringMethod.ZippedData)
        {
          if(NotNullableBinaryDataStoringMethodID != binaryDataStoringMethodID)
          {
            BinaryData = GetUnchangedBinaryData();
            EnsureUnchangedBinaryDataHash();
            
            // Dodatkowe warunki na wypadek gdyby BinaryData było archiwum ZIP, ale wcześniej spakowane w inny sposób (jak podczas demo)
            if(BinaryData.Length < 4 ||
               BinaryData[0] != 'P' || BinaryData[1] != 'K' || BinaryData[2] != 3 || BinaryData[3] != 4 || // ZIP
               !String.Equals(PathHelper.GetFileNameExtension(zipEntryNameBeforeClean, true), "xml", StringComparison.CurrentCultureIgnoreCase)) // .xml nie jest spakowany
              BinaryData = GetZippedBinaryData(zipEntryNameBeforeClean, zipEntryDateTime);
          }

          BinaryDataStoringMethodID = binaryDataStoringMethodID;
        }
        else
        {
          throw new ArgumentException(String.Format("Unhandled binaryDataStoringMethodID [{0}].", binaryDataStoringMethodID));
        }
      }
    }

    #region Metody private

    private static string GetEnsuredUnchangedBinaryDataHash(byte[] unchangedBinaryData, string unchangedBinaryDataHash)
    {
      string result = null;

      if(unchangedBinaryData != null)
      {
        string unchangedBinaryDataHashFromData = Strings.GetHash(unchangedBinaryData);

        if(String.IsNullOrEmpty(unchangedBinaryDataHash))
        {
          result = unchangedBinaryDataHashFromData;
        }
        else
        {
          if(!unchangedBinaryDataHash.Equals(unchangedBinaryDataHashFromData, StringComparison.InvariantCultureIgnoreCase))
            throw new ArgumentException("Niezgodność wartości skrótu danych binarnych (BinaryDataHash) z zawartością danych binarnych (BinaryData).");

          result = unchangedBinaryDataHash;
        }
      }

      return result;
    }

    #endregion

    #region Metody private

    private void EnsureUnchangedBinaryDataHash()
    {
      BinaryDataHash = GetEnsuredUnchangedBinaryDataHash(BinaryData, BinaryDataHash);
    }

    #endregion

    public string CheckBinaryDataHash()
    {
      string result = null;

      result = GetEnsuredUnchangedBinaryDataHash(GetUnchangedBinaryData(), BinaryDataHash);

      return result;
    }

    public byte[] GetUnchangedBinaryData()
    {
      byte[] result = null;

      if(BinaryData == null || NotNullableBinaryDataStoringMethodID == EnumBinaryDataStoringMethod.UnchangedData)
      {
        result = BinaryData;  // Uwaga - bez kopiowania
      }
      else if(NotNullableBinaryDataStoringMethodID == EnumBinaryDataStoringMethod.ZippedData)
      {
        result = ZipHelper.UnpackSingleEntryZipBytesToBytes(BinaryData);
      }
      else
      {
        throw new ArgumentException(String.Format("Unhandled NotNullableBinaryDataStoringMethodID value [{0}].", NotNullableBinaryDataStoringMethodID));
      }

      return result;
    }

    public byte[] GetZippedBinaryData(string zipEntryNameBeforeClean, DateTime zipEntryDateTime)
    {
      byte[] result = null;

      if(BinaryData == null || NotNullableBinaryDataStoringMethodID == EnumBinaryDataStoringMethod.ZippedData)
      {
        result = BinaryData;
      }
      else if(NotNullableBinaryDataStoringMethodID == EnumBinaryDataStoringMethod.UnchangedData)
      {
        result = ZipHelper.CreateZipFromBytesToBytes(BinaryData, zipEntryNameBeforeClean, zipEntryDateTime);
      }
      else
      {
        throw new ArgumentException(String.Format("Unhandled NotNullableBinaryDataStoringMethodID value [{0}].", NotNullableBinaryDataStoringMethodID));
      }

      return result;
    }

    #endregion
  }
}
