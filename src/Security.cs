namespace BelreLio
{
    public class Security
    {
        public delegate void SomeDelegate();

        /// <summary>
        /// Runs the delegate. On RefCountExeption, it releases and reallocates the company, then
        /// runs the delegate once more.
        /// </summary>
        public static void ExecuteRefcountSafe(SomeDelegate d)
        {
            try
            {
                d();
            }
            catch (BelreLio.DI.RefCountExeption)
            {
                //not refcount safe -.- die objecte liggen in een database connection pool, van een connection die nog niet released is.
                //hierdoor word een companydown exeption gegenereert, omdat je niet meer kan 
                //disconnecten van de company want er liggen nog references op die objecten.

                B1Connector.GetB1Connector().ReleaseAndRealocateCompany();
                // There is only one retry, and any exception from it reaches the caller. Work the
                // delegate did before the first failure is repeated.
                d();
            }
        }
    }
}
