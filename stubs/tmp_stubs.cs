namespace Oracle.DataAccess.Client { public class OracleConnection{} public class OracleCommand{} public class OracleTransaction{} public class OracleException: System.Exception{} }
namespace Oracle.DataAccess.Types { public class X{} }
namespace IBM.Data.DB2 { public class DB2Connection{} public class DB2Exception : System.Exception{} }
namespace Fujitsu.Symfoware.Client { public class SymfowareConnection{} public class SymfowareException : System.Exception{} }
namespace Hitachi.HiRDB { public class HiRDBConnection{} public class HiRDBException : System.Exception{} }
namespace Ini { public class IniFile{} }
public class ii_zip_l { public ii_zip_l(ii_z_l z){} }
public class ii_dir_l { public ii_dir_l(ii_z_l z){} }
