/*
 * Holds one library user's record in a struct, and its constructor sets the number and name and
 * defaults the other fields.
 */
using System.Data.OleDb;

namespace Libdb
{
	/// <summary>
	/// 利用者データ個人単位を表現する構造体
	/// </summary>
	public struct myLibUser
	{
		public long	UserNo;
		public string Name;
		public string Grade;
		public int UserClass;
		public int UserClassNum;
		public int Sex;
		public string Zipcode;
		public string TelNo;
		public string Address1;
		public string Address2;

		public myLibUser(long lUserNum, string strName)
		{
			UserNo = lUserNum;
			Name = strName;
			// A struct constructor must assign every field, so the remaining strings become "" and
			// the numbers 0.
			Grade = Address2 = Address1 = TelNo = Zipcode = "";
			UserClass = UserClassNum = Sex = 0;
		}
	}
}
