-- What SQL Server gives the code and PostgreSQL lacks: a case-insensitive collation (SQL Server's
-- default), schema dbo, string + string, and the functions that stubs/SqlServer leaves by name.
CREATE COLLATION IF NOT EXISTS public.ci (provider = icu, locale = 'und-u-ks-level2', deterministic = false);

CREATE SCHEMA IF NOT EXISTS dbo;

-- 'a' + 'b': NULL when either side is NULL, as in SQL Server; varchar takes it through its cast to text.
CREATE OR REPLACE FUNCTION public.tsql_concat(a text, b text) RETURNS text
    LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT a || b $$;
CREATE OPERATOR public.+ (LEFTARG = text, RIGHTARG = text, FUNCTION = public.tsql_concat);

-- CHARINDEX(needle, haystack[, start]): 1-based position without regard to case, 0 when absent.
CREATE OR REPLACE FUNCTION public.charindex(needle text, haystack text, start integer DEFAULT 1) RETURNS integer
    LANGUAGE sql IMMUTABLE STRICT AS $$
    SELECT CASE WHEN length(needle) = 0 OR p = 0 THEN 0 ELSE p + s - 1 END
    FROM (SELECT greatest(start, 1) AS s) a,
         LATERAL (SELECT strpos(lower(substr(haystack, s) COLLATE "default"), lower(needle COLLATE "default")) AS p) b
$$;

-- DATEDIFF(part, a, b): the number of part boundaries crossed from a to b.
CREATE OR REPLACE FUNCTION public.datediff(part text, a timestamp, b timestamp) RETURNS integer
    LANGUAGE sql IMMUTABLE STRICT AS $$
    SELECT CAST(CASE
        WHEN p IN ('year', 'yy', 'yyyy') THEN extract(year FROM b) - extract(year FROM a)
        WHEN p IN ('quarter', 'qq', 'q') THEN extract(year FROM b) * 4 + extract(quarter FROM b) - extract(year FROM a) * 4 - extract(quarter FROM a)
        WHEN p IN ('month', 'mm', 'm') THEN extract(year FROM b) * 12 + extract(month FROM b) - extract(year FROM a) * 12 - extract(month FROM a)
        WHEN p IN ('day', 'dd', 'd', 'dayofyear', 'dy', 'y', 'weekday', 'dw', 'w') THEN CAST(b AS date) - CAST(a AS date)
        -- weeks start on Sunday; 2000-01-02 was one
        WHEN p IN ('week', 'wk', 'ww') THEN floor((CAST(b AS date) - date '2000-01-02') / 7.0) - floor((CAST(a AS date) - date '2000-01-02') / 7.0)
        WHEN p IN ('hour', 'hh') THEN extract(epoch FROM date_trunc('hour', b) - date_trunc('hour', a)) / 3600
        WHEN p IN ('minute', 'mi', 'n') THEN extract(epoch FROM date_trunc('minute', b) - date_trunc('minute', a)) / 60
        WHEN p IN ('second', 'ss', 's') THEN extract(epoch FROM date_trunc('second', b) - date_trunc('second', a))
        WHEN p IN ('millisecond', 'ms') THEN extract(epoch FROM date_trunc('milliseconds', b) - date_trunc('milliseconds', a)) * 1000
    END AS integer)
    FROM (SELECT lower(part) AS p) x
$$;

-- DATALENGTH: bytes stored; SQL Server keeps nvarchar in 2 bytes a character.
CREATE OR REPLACE FUNCTION public.datalength(text) RETURNS integer
    LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT 2 * length($1) $$;
CREATE OR REPLACE FUNCTION public.datalength(bytea) RETURNS integer
    LANGUAGE sql IMMUTABLE STRICT AS $$ SELECT length($1) $$;
