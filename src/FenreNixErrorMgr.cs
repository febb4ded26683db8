using System.Collections.Generic;

/// <summary>
/// Item entry in a FenreNix product reply.
/// </summary>
public class FenreNixProductMessage {
	public int type;
	public string money;
	public string item_name;
	public string product_code;
}

public class FenreNixProduct {
	public List<FenreNixProductMessage> message;
	public int result;
}
