namespace INFO
{
	// Tag types: the first type argument of TABLE.ITable, one a table.
	public class BODY {}
	public class WEAPON {}
	public class DRONE {}
	public class BOOSTER {}
	public class ITEM {}
	public class ENEMY_ABILITY {}
	public class ENEMY {}
	public class STAGE {}
	public class BUFF {}
	public class CELL {}
	public class MISSION {}
}
