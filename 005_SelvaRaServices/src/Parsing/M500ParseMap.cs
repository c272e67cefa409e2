using SelvaRa.Objects.Import.Extensions;
using SelvaRa.Objects.Import.M500;
using System;
using System.Collections.Generic;
using System.Linq;
using SelvaRa.Objects.Import.M500.Converters;
using SelvaRa.Objects.Parsing;
using CsvHelper.Configuration;
using CsvHelper;

namespace SelvaRa.Services.Parsing
{
	/// <summary>
	/// Purpose: Class for collecting methods for creating csvHelper parsing maps
	/// </summary>
	public class M500ParseMap : ClassMap<M500ProtocolRecord>
	{
		/// <summary>
		///  Purpose: Constructor for creating class parsing map 
		/// </summary>
		/// <param name="parseTemplates">List of templates to use when parsing a file</param>
		public M500ParseMap(List<M500FileParseTemplate> parseTemplates)
		{
			var tc = new M500DateOffsetConverter();
			// Shared column cursor for every converter below. The maps must run in declaration
			// order, since each one starts reading where the previous one stopped.
			var currIndex = 0;


			// The first index is hardcoded because the GUID needs to be the first entry in the file and we don't have
			// the GUID defined and we can't go back and look it up because we have already read the row.

			// Map table part of the file
			#region Headers
			Map(m => m.Guid).Convert(arg => 
			{
				// Reset the cursor for each row; the Guid map is the first to run per record, so
				// without this a second row would read past the first row's columns.
				currIndex = 0;
				return arg.Row[currIndex++]; 
			});
			Map(m => m.TimeStamp).Convert(arg =>
			{
				return arg.Row.GetField<DateTimeOffset?>(currIndex++, tc);
			});
			Map(m => m.HeaderData).Convert(arg =>
			{
				var retList = new List<string>();
				var headerTemplate = parseTemplates.FirstOrDefault(x => x.TemplateType == Objects.Data.Constants.M500FileParseTemplateType.Header);
				// Without a Header template no columns are consumed, so the vial data starts right
				// after the timestamp.
				if (headerTemplate is not null)
				{
					for (var i = 0; i < headerTemplate.NumReps; i++)
					{
						retList.Add(arg.Row[currIndex++]);
					}
				}
				return retList;
			});
			Map(m => m.Vials).Convert(arg =>
			{
				var row = arg.Row;
				var retList = new List<M500VialRecord>();
				// Blocks consume columns in template list order, so reordering the templates
				// shifts every later column.
				foreach(var blockTemplate in parseTemplates.Where(x => x.TemplateType == Objects.Data.Constants.M500FileParseTemplateType.VialData))
				{
					var tmp = new M500VialRecord
					{
						SampleName = blockTemplate.SampleName,
						Reps = blockTemplate.NumReps,
						Rejects = blockTemplate.RejectionCount,
						SampleTypeId = blockTemplate.SampleTypeId
					};
					// Fill the vial
					foreach (var sourceField in blockTemplate.FieldList)
					{
						var vals = new List<string>();
						List<string> auxVals = null;

						// if the field is a single type field then only add the one value
						if(!sourceField.IsMultiField())
							vals.Add(row[currIndex++]);
						
						// If the field is a multi-field, collect based on the number of replicates
						else
						{
							// A multi-field takes NumReps consecutive columns, e.g. 3 reps means 3
							// columns for this field.
							for (var j = 0; j < blockTemplate.NumReps; j++)
								vals.Add(row[currIndex++]);

							// Aux columns come after all replicate columns of the field, always
							// three per field, whatever NumReps is.
							if (sourceField.HasAuxData()) 
							{
								auxVals = new List<string>();

								// The aux columns of data are some given, fixed number for each rep.
								// In the source file, the aux columns are not interspersed with the primary columns.
								// This loop gets the right number of columns, it just doesn't know how to separate
								// out the 2nd, 3rd and 4th values in sequence.
								for (var j = 0; j < 3; j++)
									auxVals.Add(row[currIndex++]);
							}
						}
						tmp.Fill(sourceField, vals, auxVals);
					}
				retList.Add(tmp);
				}
				return retList;
			});
			// Summary values start right after the last vial column; a missing Measurement
			// template reads none.
			Map(m => m.RawSummaryValues).Convert(arg =>
			{
				var retList = new List<string>();
				var measTemplate = parseTemplates.FirstOrDefault(x => x.TemplateType == Objects.Data.Constants.M500FileParseTemplateType.Summary);
				if (measTemplate is not null)
				{
					for (var i = 0; i < measTemplate.NumReps; i++)
					{
						retList.Add(arg.Row[currIndex++]);
					}
				}
				return retList;
			});
			Map(m => m.TCondParams).Convert(arg =>
			{
				var retList = new List<string>();
				var tCondTemplate = parseTemplates.FirstOrDefault(x => x.TemplateType == Objects.Data.Constants.M500FileParseTemplateType.TCondParams);
				if (tCondTemplate is not null)
				{
					for (var i = 0; i < tCondTemplate.NumReps; i++)
					{
						retList.Add(arg.Row[currIndex++]);
					}
				}
				return retList;
			});
			Map(m => m.CompletionStatusId).Convert(arg =>
			{
				short? retVal = null;
				// A failed read of the status is treated as no status rather than failing the
				// whole record; the cursor has still advanced.
				try
				{
					retVal = arg.Row.GetField<short?>(currIndex++);
				}
				catch
				{
					retVal = null;
				}
				return retVal;
			});
			#endregion
		}
	}
}
