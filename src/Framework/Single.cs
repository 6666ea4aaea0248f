/*
 * One instance per type, created on first access. Single<X>.m_Instance, X.m_Instance and (for
 * managers) X._Instance all read the same static field of the closed type Single<X>.
 */
public class Single<T> where T : new()
{
    private static T mInstance;

    public static T m_Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new T();
            }
            return mInstance;
        }
    }
}
