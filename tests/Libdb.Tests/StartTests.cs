/*
 * Checks that the startup database check passes for the fresh test database and fails once the
 * saved settings point at a file that doesn't exist.
 */
extern alias libdb;
using System.IO;
using libdb::Libdb;
using Xunit;

namespace Libdb.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartupCheckFindsTheConfiguredDatabaseOnlyWhenItExists()
		{
			using (TestDb db = new TestDb())
			{
				Assert.True(CCounterWork.CheckExistDatabase());
				CAppSetting s = new CAppSetting();
				s.LoadAppSetting();
				// Nothing creates this file, so the check is expected to report it missing.
				s.DatabaseFile = Path.Combine(db.Folder, "missing.mdb");
				s.SaveAppSetting();
				Assert.False(CCounterWork.CheckExistDatabase());
			}
		}
	}
}
