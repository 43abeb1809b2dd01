// Stand-in for the analytics SDK, written from what src/ calls: a registered user is printed.
using System;

public static class GA {
	public static class API {
		public static GA_User User = new GA_User ();
	}
}

public class GA_User {
	public enum Gender { Unknown, Male, Female }

	public void NewUser (Gender gender, int birthYear, int friendCount) {
		Console.WriteLine ("analytics: new user " + gender + ", born " + birthYear + ", " + friendCount + " friends");
	}
}
