/// <summary>
/// Value type bundling a uid, a name and an integer score.
/// </summary>
public struct FbFriend
{

	public string uid;
	public string name;
	public int score;
	
	public FbFriend (string u, string n, int s)
	{
		uid = u;
		name = n;
		score = s;
	}
}
