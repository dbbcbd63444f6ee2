/*
 * Stand-in for the Windows account check of advapi32.dll (LogonUser), built as libadvapi32.so.
 * Windows' account store is not here: this accepts exactly one account, whose user name and
 * password are read from the environment variables
 *     ADVAPI32_STUB_USER      and      ADVAPI32_STUB_PASSWORD
 * and refuses every other pair, and every pair while either variable is unset or empty.
 */
#include <stdlib.h>
#include <string.h>

int LogonUser(const char *user, const char *domain, const char *password,
              int logonType, int logonProvider, void **token)
{
    const char *knownUser = getenv("ADVAPI32_STUB_USER");
    const char *knownPassword = getenv("ADVAPI32_STUB_PASSWORD");
    (void)domain; (void)logonType; (void)logonProvider;
    if (token) *token = 0;
    if (!knownUser || !*knownUser || !knownPassword || !*knownPassword || !user || !password)
        return 0;
    if (strcmp(user, knownUser) != 0 || strcmp(password, knownPassword) != 0)
        return 0;
    if (token) *token = (void *)1;
    return 1;
}
