/*
 * Gives T one instance, created on the first read of instance and kept from then on.
 */
namespace GFramework {
	public class Singleton<T> where T : new() {
		private static T sInstance;

		public static T instance {
			get {
				if (sInstance == null) {
					sInstance = new T();
				}
				return sInstance;
			}
		}
	}
}
