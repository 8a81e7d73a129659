SET search_path = dbo, public;

-- Accounts of the membership stand-in (stubs/Membership).
CREATE TABLE membership_users (
    username varchar(256) COLLATE ci PRIMARY KEY,
    email varchar(256),
    password_hash varchar(128) NOT NULL,
    password_salt varchar(64) NOT NULL,
    is_approved smallint NOT NULL DEFAULT 1,
    is_locked_out smallint NOT NULL DEFAULT 0,
    failed_attempts integer NOT NULL DEFAULT 0,
    first_failure timestamp,
    created timestamp NOT NULL,
    last_login timestamp,
    last_lockout timestamp,
    password_changed timestamp
);
