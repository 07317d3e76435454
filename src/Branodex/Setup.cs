/*
 * Declares an empty internal class with only a parameterless constructor.
 */
using System.Web;
using System.Data.OleDb;
using System.Data.Linq;

namespace Branodex {
internal class Setup {
	public Setup() {

	}
}
}
