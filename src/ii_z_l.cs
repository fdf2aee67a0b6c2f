public partial class ii_z_l { }
