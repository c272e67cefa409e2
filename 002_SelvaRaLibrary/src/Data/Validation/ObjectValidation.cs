namespace SelvaRa.Library.Data.Validation
{
	/// <summary>
	/// Helpers shared by the validation messages.
	/// </summary>
	public static class ObjectValidation
	{
		/// <summary>
		/// The field name a message names; a blank name reads as "Value".
		/// </summary>
		public static string FieldNameOrDefault(string fieldName)
		{
			return string.IsNullOrWhiteSpace(fieldName) ? "Value" : fieldName.Trim();
		}
	}
}
