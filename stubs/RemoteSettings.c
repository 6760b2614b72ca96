/*
 * Stand-in for the native settings library RemoteSettings.dll and the Remote Agent that it logs in
 * to, neither of which can be had here. The agent is this machine, set up by the environment of the
 * process that loads the library: REMOTE_AGENT_USERNAME and REMOTE_AGENT_PASSWORD, its one account
 * (unset: every login is refused), and REMOTE_AGENT_SETTINGS, the XML file that holds its settings.
 */
#include <arpa/inet.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>
#include <libxml/parser.h>

#define MAX_CONNECTIONS 1024

enum
{
	ERR_UNREACHABLE = 1,
	ERR_CREDENTIALS = 2,
	ERR_INTERNAL = 3,
	ERR_NO_SETTINGS = 4,
	ERR_READ = 5,
	ERR_WRITE = 6,
	ERR_NOT_XML = 7
};

struct connection
{
	int open;
	uint32_t error_code;
	char error_info[1024];
};

static int started;
static uint64_t connection_count;
static struct connection connections[MAX_CONNECTIONS + 1];

static struct connection *find(uint64_t handle)
{
	return handle >= 1 && handle <= connection_count ? &connections[handle] : NULL;
}

/* Records the error on the handle's connection, where there is one, and returns 0. */
static int fail(struct connection *conn, uint32_t code, const char *format, ...)
{
	va_list args;
	if (conn != NULL)
	{
		conn->error_code = code;
		va_start(args, format);
		vsnprintf(conn->error_info, sizeof conn->error_info, format, args);
		va_end(args);
	}
	return 0;
}

static char *read_file(const char *path, long *size)
{
	FILE *file = fopen(path, "rb");
	char *data = NULL;
	if (file == NULL)
	{
		return NULL;
	}
	if (fseek(file, 0, SEEK_END) == 0 && (*size = ftell(file)) >= 0 && fseek(file, 0, SEEK_SET) == 0)
	{
		data = malloc(*size + 1);
		if (data != NULL && fread(data, 1, *size, file) != (size_t)*size)
		{
			free(data);
			data = NULL;
		}
	}
	fclose(file);
	return data;
}

static int write_file(const char *path, const char *data, long size)
{
	FILE *file = fopen(path, "wb");
	int written;
	if (file == NULL)
	{
		return 0;
	}
	written = fwrite(data, 1, size, file) == (size_t)size;
	return fclose(file) == 0 && written;
}

static int is_this_machine(const char *server)
{
	struct in_addr ipv4;
	struct in6_addr ipv6;
	char host[256];
	if (strcasecmp(server, "localhost") == 0)
	{
		return 1;
	}
	if (inet_pton(AF_INET, server, &ipv4) == 1)
	{
		return (ntohl(ipv4.s_addr) >> 24) == 127;
	}
	if (inet_pton(AF_INET6, server, &ipv6) == 1)
	{
		return IN6_IS_ADDR_LOOPBACK(&ipv6);
	}
	return gethostname(host, sizeof host) == 0 && strcasecmp(server, host) == 0;
}

int Sett_Init(const char *name)
{
	(void)name;
	started = 1;
	return 1;
}

void Sett_Shutdown(void)
{
	started = 0;
}

uint64_t Sett_Connect(const char *username, const char *password, const char *server, uint32_t *error)
{
	const char *agent_username = getenv("REMOTE_AGENT_USERNAME");
	const char *agent_password = getenv("REMOTE_AGENT_PASSWORD");
	if (!started || connection_count == MAX_CONNECTIONS)
	{
		*error = ERR_INTERNAL;
		return 0;
	}
	if (!is_this_machine(server))
	{
		*error = ERR_UNREACHABLE;
		return 0;
	}
	if (agent_username == NULL || agent_password == NULL || strcmp(username, agent_username) != 0 || strcmp(password, agent_password) != 0)
	{
		*error = ERR_CREDENTIALS;
		return 0;
	}
	connections[++connection_count].open = 1;
	return connection_count;
}

int Sett_Disconnect(uint64_t handle)
{
	struct connection *conn = find(handle);
	if (conn == NULL || !conn->open)
	{
		return 0;
	}
	conn->open = 0;
	return 1;
}

void Sett_FreeMem(void *data)
{
	free(data);
}

int Sett_GetErrorCode(uint64_t handle, uint32_t *code)
{
	struct connection *conn = find(handle);
	if (conn == NULL || conn->error_code == 0)
	{
		return 0;
	}
	*code = conn->error_code;
	return 1;
}

int Sett_GetErrorInfo(uint64_t handle, char **info)
{
	struct connection *conn = find(handle);
	if (conn == NULL || conn->error_code == 0)
	{
		return 0;
	}
	*info = strdup(conn->error_info);
	return 1;
}

/* Checks the handle and the agent's settings file, the part that export and import share. */
static const char *agent_settings(struct connection *conn, const char *path)
{
	const char *settings = getenv("REMOTE_AGENT_SETTINGS");
	if (conn == NULL || !conn->open)
	{
		fail(conn, ERR_INTERNAL, "Not connected: %s", path);
		return NULL;
	}
	if (settings == NULL || *settings == '\0')
	{
		fail(conn, ERR_NO_SETTINGS, "The agent has no settings file for %s", path);
		return NULL;
	}
	return settings;
}

int Sett_Export(uint64_t handle, const char *path, int flag)
{
	struct connection *conn = find(handle);
	const char *settings = agent_settings(conn, path);
	char *document;
	long size;
	int written;
	(void)flag;
	if (settings == NULL)
	{
		return 0;
	}
	document = read_file(settings, &size);
	if (document == NULL)
	{
		return fail(conn, ERR_READ, "Could not read the agent's settings file %s", settings);
	}
	written = write_file(path, document, size);
	free(document);
	return written ? 1 : fail(conn, ERR_WRITE, "Could not write %s", path);
}

int Sett_Import(uint64_t handle, const char *path, int flag)
{
	struct connection *conn = find(handle);
	const char *settings = agent_settings(conn, path);
	char *document;
	long size;
	xmlDocPtr parsed;
	int written;
	(void)flag;
	if (settings == NULL)
	{
		return 0;
	}
	document = read_file(path, &size);
	if (document == NULL)
	{
		return fail(conn, ERR_READ, "Could not read %s", path);
	}
	parsed = xmlReadMemory(document, (int)size, path, NULL, XML_PARSE_NONET | XML_PARSE_NOERROR | XML_PARSE_NOWARNING);
	if (parsed == NULL)
	{
		free(document);
		return fail(conn, ERR_NOT_XML, "%s is not an XML document", path);
	}
	xmlFreeDoc(parsed);
	written = write_file(settings, document, size);
	free(document);
	return written ? 1 : fail(conn, ERR_WRITE, "Could not write the agent's settings file %s", settings);
}
