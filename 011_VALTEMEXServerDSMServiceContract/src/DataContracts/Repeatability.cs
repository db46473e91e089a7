using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
   /// <summary>
   /// Represents a Repeatability entity from the Database.
   /// </summary>
   [DataContract, Serializable]
   public class Repeatability
   {
      /// <summary>
      /// Gets or sets the number of points.
      /// </summary>
      [DataMember]
      public Int64 Points
      {
         // Int64 here, while RepAutoPoints is a nullable Int32.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the reference weight.
      /// </summary>
      [DataMember]
      public Decimal ReferenceWeight
      {
         // Non-nullable, so a missing value reads as 0. The fine-range and automatic variants
         // below are nullable instead.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the tolerance.
      /// </summary>
      [DataMember]
      public Decimal Tolerance
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the max load in fine range weighing
      /// </summary>
      [DataMember]
      public Nullable<Decimal> RepRefWtValueFineRange
      {
         // The fine-range members apply only where a fine range exists. Null means not defined.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the reproducibility tolerance weight plus in fine range weighing
      /// </summary>
      [DataMember]
      public Nullable<Decimal> RepTolWtValuePlusFineRange
      {
         // Plus and minus tolerances are separate values, so asymmetric limits can be carried.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the reproducibility tolerance weight minus in fine range weighing
      /// </summary>
      [DataMember]
      public Nullable<Decimal> RepTolWtValueMinusFineRange
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the reference weight value in the with  Automated Weighing.
      /// </summary>
      [DataMember]
      public Nullable<Decimal> RepAutoRefWtValue
      {
         // Each Auto member is nullable, and null means the automatic method is not configured.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the tolerance plus in the with  Automated Weighing.
      /// </summary>
      [DataMember]
      public Nullable<Decimal> RepAutoTolWtValuePlus
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the tolerance minus in the with  Automated Weighing.
      /// </summary>
      [DataMember]
      public Nullable<Decimal> RepAutoTolWtValueMinus
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the  method points in the with  Automated Weighing.
      /// </summary>
      [DataMember]
      public Nullable<Int32> RepAutoPoints
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the reference method OIML chapter in the with  Automated Weighing.
      /// </summary>
      [DataMember]
      public String RepAutoMethodChapter
      {
         // Chapter and version travel as strings together and are not validated here.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the reference method OIML version in the with  Automated Weighing.
      /// </summary>
      [DataMember]
      public String RepAutoMethodVersion
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the reference weight value in the fine range  Automated Weighing.
      /// </summary>
      [DataMember]
      public Nullable<Decimal> RepAutoRefWtValueFineRange
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the tolerance plus in the fine range  Automated Weighing.
      /// </summary>
      [DataMember]
      public Nullable<Decimal> RepAutoTolWtValuePlusFineRange
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the tolerance minus in the fine range  Automated Weighing.
      /// </summary>
      [DataMember]
      public Nullable<Decimal> RepAutoTolWtValueMinusFineRange
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the method points in the fine range  Automated Weighing.
      /// </summary>
      [DataMember]
      public Nullable<Int32> RepAutoPointsFineRange
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the reference method OIML chapter in the fine range  Automated Weighing.
      /// </summary>
      [DataMember]
      public String RepAutoMethodChapterFineRange
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the reference method OIML version in the fine range  Automated Weighing.
      /// </summary>
      [DataMember]
      public String RepAutoMethodVersionFineRange
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the reference weight value in the  Automated Weighing with 5 reference weights method.
      /// </summary>
      [DataMember]
      public Nullable<Decimal> Rep5ABARefWtValue
      {
         // The 5ABA group carries only a plus tolerance, with no minus counterpart here.
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the tolerance plus in the  Automated Weighing with 5 reference weights method.
      /// </summary>
      [DataMember]
      public Nullable<Decimal> Rep5ABATolWtValuePlus
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the reference method OIML chapter in the  Automated Weighing with 5 reference weights method.
      /// </summary>
      [DataMember]
      public String Rep5ABAMethodChapter
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the reference method OIML version in the  Automated Weighing with 5 reference weights method.
      /// </summary>
      [DataMember]
      public String Rep5ABAMethodVersion
      {
         get;
         set;
      }

      /// <summary>
      /// Gets or sets the the reproducibility method.
      /// </summary>
      [DataMember]
      public Nullable<Int32> RepMethode
      {
         // A nullable Int32 code. Null means no method has been chosen.
         get;
         set;
      }

      /// <summary>
      /// A nullable decimal. Null means no stabilisation time is given.
      /// </summary>
      [DataMember]
      public Nullable<Decimal> McStabilisationTimeValue
      {
         get;
         set;
      }
   }
}
