using System;
using System.Collections.Generic;

namespace RalreTia.Services.Resource.Model
{
	/// <summary>
	/// A ledger transaction of the linked record; accounts, divisions, projects and costs are
	/// referred to by id.
	/// </summary>
	public class Transaction : LinkBase
	{
		public string Type { get; set; }

		public string Status { get; set; }

		public string AccountId { get; set; }

		public string DivisionId { get; set; }

		public string ProjectId { get; set; }

		public string CostId { get; set; }

		public string Reference { get; set; }

		public string Description { get; set; }

		public DateTime? Date { get; set; }

		public string Currency { get; set; }

		public DateTime? DueDate { get; set; }

		public double? NetAmount { get; set; }

		public List<TaxAmount> TaxAmounts { get; set; }

		public double? OutstandingBalance { get; set; }

		public DateTime? LastPaymentDate { get; set; }

		public string OriginatorType { get; set; }

		public string OriginatorId { get; set; }
	}
}
