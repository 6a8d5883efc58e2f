-- Internal authentication provider (019): users, roles, role membership and login requests.
-- Names are lower case, as DatabaseType.ApplyConvention gives them for PostgreSQL.
CREATE TABLE IF NOT EXISTS cp_user (
    user_name           varchar(255) PRIMARY KEY,
    display_name        varchar(255),
    password_hash       varchar(255),
    email               varchar(255),
    active_lf           varchar(1),
    locked_lf           varchar(1),
    authentication_type varchar(50)
);

CREATE TABLE IF NOT EXISTS cp_role (
    role_name           varchar(255) PRIMARY KEY,
    authentication_type varchar(50)
);

CREATE TABLE IF NOT EXISTS cp_user_role_xref (
    role_name varchar(255) NOT NULL REFERENCES cp_role (role_name) ON DELETE CASCADE,
    user_name varchar(255) NOT NULL REFERENCES cp_user (user_name) ON DELETE CASCADE,
    PRIMARY KEY (role_name, user_name)
);

CREATE TABLE IF NOT EXISTS cp_login_requests (
    user_name         varchar(255) NOT NULL,
    request_timestamp timestamp(6) NOT NULL,
    successful_lf     varchar(1),
    PRIMARY KEY (user_name, request_timestamp)
);
