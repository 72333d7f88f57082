/*
 * Holds a ranking table as an array of per-user Status entries plus two flags. Status carries a
 * user's ids, country code, name, counters and a timestamp. Both classes offer an empty
 * constructor and one that fills every field.
 */
using System;

namespace Cross {

	public class RankingTable {

		public Status[] list;
		public bool     status;
		public bool     eof;

		public RankingTable() {
		}

		/// <summary>
		/// A call with no arguments binds to the parameterless constructor and leaves list null;
		/// this one stores the params array itself.
		/// </summary>
		public RankingTable(params Status[] status) {
			list = status;
		}

		public class Status {
			public string   generateId;
			public string   publicId;
			public string   countryCode;
			public string   userName;
			public int      score;
			public int      daily;
			public int      count;
			public int      int01;
			public int      int02;
			public int      int03;
			public DateTime dateTime;

			public Status() {
			}

			public Status(string generateId, string publicId, string countryCode, string userName, int score, int daily, int count, int int01, int int02, int int03, DateTime dateTime) {
				this.generateId  = generateId;
				this.publicId    = publicId;
				this.countryCode = countryCode;
				this.userName    = userName;
				this.score       = score;
				this.daily       = daily;
				this.count       = count;
				this.int01       = int01;
				this.int02       = int02;
				this.int03       = int03;
				this.dateTime    = dateTime;
			}
		}
	}
}
