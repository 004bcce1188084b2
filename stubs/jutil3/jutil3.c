/*
 * Stand-in for the native licensor jutil3 (a licence server's client library, not rebuilt).
 * It always refuses: start-up reports that no licence server answers, so no feature is ever
 * checked out. Built into libjutil3.so beside the program, where Mono's DllImport of
 * "jutil3.dll" finds it (App/App.csproj).
 */
#define REFUSED 1
#define DONE 0

/* The managed side marshals its bools as 4-byte ints. */
int SELicensorEnableUserMessages(int enable, int languageId)
{
	return DONE;
}

int SELicensorStartUp(void)
{
	return REFUSED;
}

int SELicensorCheckout(const char *featureName)
{
	return REFUSED;
}

int SELicensorGetDaysUntilExpiration(const char *featureName, int *days, int *expiryFlag)
{
	*days = 0;
	*expiryFlag = 1;
	return REFUSED;
}

/* The licensor's own executable is not rebuilt, so there is nothing to start. */
int SELicensorStartLicenseExecutable(void)
{
	return REFUSED;
}
